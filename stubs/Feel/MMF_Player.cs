// Stand-in for MoreMountains.Feedbacks (Feel): a feedback player and the feedbacks the files read, plain state.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.Feedbacks
{
    [System.Serializable]
    public abstract class MMF_Feedback { }

    public class MMF_Scale : MMF_Feedback
    {
        public Transform AnimateScaleTarget;
    }

    public class MMF_Image : MMF_Feedback
    {
        public Image BoundImage;
    }

    public class MMF_Player : MonoBehaviour
    {
        public List<MMF_Feedback> FeedbacksList = new List<MMF_Feedback>();

        public virtual void PlayFeedbacks() { }
    }
}
