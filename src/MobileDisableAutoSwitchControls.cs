#if UNITY_STANDALONE

using UnityEngine;

public class MobileDisableAutoSwitchControls : MonoBehaviour
{
   
}

#endif
