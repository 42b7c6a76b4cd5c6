/*
 * Turns this object toward a target each late update, by easing with Slerp or by snapping;
 * snapping also fades alpha toward 0 inside minDistance and toward 1 beyond it.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At CS")]
public class SmoothLookAt : MonoBehaviour
{
  public Transform target;
  public float damping = 6.0f;
  public bool smooth = true;

  private Color color;
  public float minDistance = 10;
  private float alpha = 1;
  public string property = string.Empty;

  private Transform _myTransform;
  void Awake()
  {
    _myTransform = transform;
  }

  void LateUpdate()
  {
        
    if (target)
    {
      if (smooth)
      {
        var rotation = Quaternion.LookRotation(target.position - _myTransform.position);
        // Each frame covers deltaTime × damping of the remaining angle, about 0.1 at 60 fps with
        // damping 6.
        _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
      }
      else
      {
        // Aims the local -Z axis, not +Z, at the target.
        _myTransform.rotation = Quaternion.FromToRotation(-Vector3.forward, (target.position - _myTransform.position).normalized);
        float dist = Vector3.Distance(target.position, _myTransform.position);
        if (dist < minDistance)
        {
          alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 2);
          return;
        }
        else
        {
          alpha = Mathf.Lerp(alpha, 1, Time.deltaTime * 2);
        }
      }
    }
  }
}
