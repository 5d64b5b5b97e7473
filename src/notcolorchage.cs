using UnityEngine;

// Marker: Mainmanager leaves the selected colour of a Button carrying this unchanged.
public class notcolorchage : MonoBehaviour
{
}
