/*
 * Each frame after Update runs, turns this object's forward axis to match the main camera's, or
 * the opposite way unless reversed.
 */
using UnityEngine;

public class FaceMainCamera : MonoBehaviour
{
  [SerializeField]
  private bool _reverse;
  private void LateUpdate()
  {
    if (_reverse)
    {
      transform.forward = Camera.main.transform.forward;
    }
    else
    {
      transform.forward = -Camera.main.transform.forward;
    }
  }

}
