using UnityEngine;

// Marker component; GameManager only holds a reference to it.
public class stateOn : MonoBehaviour
{
}
