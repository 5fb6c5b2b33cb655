/*
 * Turns mouse motion on desktop, or a touch on the left half of the screen on mobile, into a
 * smoothed look rotation of this transform. It also tells the PlayerController whether to walk,
 * based on a right-half touch or the W key. Each frame Update locks or frees the cursor, claims
 * new touches, sets walk mode, and refreshes or drops the tracked touches. Then, unless moves are
 * forbidden, it adds averaged deltas into _mouseAbsolute and eases the rotation toward it. The
 * static methods act on the instance held in active, so Awake must have run before they are
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInput : MonoBehaviour
{

  /// <summary>
  /// _mouseAbsolute holds yaw (x) and pitch (y) in degrees relative to the starting orientation; a
  /// clampInDegrees component below 360 limits that axis to plus or minus half of it, e.g. 180
  /// gives -90..90.
  /// </summary>
  public Vector2 clampInDegrees = new Vector2(360, 180);  public Vector2 sensitivity = new Vector2(2, 2);  public float smooth = 5;  public Vector2 _mouseAbsolute;  public bool lockCursor;

  [Space(10)]

  public PlayerController playerController;

  /// <summary>
  /// Number of recent deltas averaged together to smooth look input.
  /// </summary>
  int arraySize = 5;

  float prefSense = 1;  Quaternion targetOrientation;
  //History buffer of last few mouse Deltas.
  List<Vector2> mouseDeltas;
  bool canMove = true;

  Touch? cameraTouch;
  Touch? walkTouch;

  /// <summary>
  /// Set to the last instance whose Awake ran; Start disables every other instance so only this one
  /// reads input.
  /// </summary>
  public static PlayerInput active;

  private void Awake()
  {
    active = this;
  }

  void Start()
  {
    if(active != this)
    {
      Debug.LogWarning("Non active behaviour on " + this.transform.name);
      enabled = false;
      return;
    }

    mouseDeltas = new List<Vector2>();

    SetupSensitivity();

    //Set the target orientation to match that of the transform.
    Vector2 angles = transform.localRotation.eulerAngles;
    targetOrientation = Quaternion.Euler(angles);
  }

  /// <summary>
  /// Only the first touch found in each screen half is considered, and a half's slot is filled only
  /// when it is empty and that finger is not already held by the other slot.
  /// </summary>
  void GetFirstTouch()
  {
    foreach(var t in Input.touches)
    {
      if (t.position.x < Screen.width * 0.5f)
      {
        if (cameraTouch != null)
        {
          break;
        }
        if (walkTouch != null)
        {
          if (t.fingerId == walkTouch.Value.fingerId)
          {
            break;
          }
        }
        cameraTouch = t;
        break;
      }
    }

    foreach(var t in Input.touches)
    {
      if (t.position.x >= Screen.width * 0.5f)
      {
        if (walkTouch != null)
        {
          break;
        }
        if (cameraTouch != null)
        {
          if (t.fingerId == cameraTouch.Value.fingerId)
          {
            break;
          }
        }
        walkTouch = t;
        break;
      }
    }
  }

  void UpdateCameraTouch()
  {
    if (cameraTouch == null)
    {
      return;
    }
    foreach(var t in Input.touches)
    {
      if (t.fingerId == cameraTouch.Value.fingerId)
      {
        cameraTouch = t;
        RemoveTouch(ref cameraTouch);
        return;
      }
    }
    cameraTouch = null;
  }

  void UpdateWalkTouch()
  {
    if (walkTouch == null)
    {
      return;
    }
    foreach(var t in Input.touches)
    {
      if (t.fingerId == walkTouch.Value.fingerId)
      {
        walkTouch = t;
        RemoveTouch(ref walkTouch);
        return;
      }
    }
    walkTouch = null;
  }

  /// <summary>
  /// Clears the slot once the finger's phase is anything else, such as Ended or Canceled, so a
  /// later frame can claim a new touch.
  /// </summary>
  void RemoveTouch(ref Touch? touch)
  {
    // will use for next time touch
    if (touch.Value.phase == TouchPhase.Began
     || touch.Value.phase == TouchPhase.Moved
     || touch.Value.phase == TouchPhase.Stationary)
    {
      return;
    }
    // inactive touch
    touch = null;
  }

  Vector2 GetAverageDelta()
  {
    Vector2 average = Vector2.zero;
    foreach(var d in mouseDeltas)
    {
      average += d;
    }
    // Count is never zero here, because UpdateMouseAbsolute, the only caller, adds a delta first.
    return average / mouseDeltas.Count;
  }

  void UpdateMouseAbsolute()
  {
    Vector2 mouseDelta = Vector2.zero;

    if (Application.isMobilePlatform)
    {
      if (cameraTouch != null)
      {
        mouseDelta = cameraTouch.Value.deltaPosition;
      }
    }
    else
    {
      // Axes are scaled by 8 before sensitivity; with the default sensitivity of 2 and prefSense
      // of 1, an axis value of 0.5 gives 0.5 * 8 * 2 = 8 degrees.
      mouseDelta = new Vector2(Input.GetAxis("Mouse X") * 8, Input.GetAxis("Mouse Y") * 8);
    }

    mouseDelta = Vector2.Scale(mouseDelta, sensitivity);

    mouseDeltas.Add(mouseDelta * prefSense);
    //Keep the mouse deltas buffer the desired length.
    if (mouseDeltas.Count > arraySize)
    {
      mouseDeltas.RemoveAt(0);
    }

    _mouseAbsolute += GetAverageDelta();

    // Keeps each angle within (-360, 360) so it cannot grow without bound.
    _mouseAbsolute = new Vector2(_mouseAbsolute.x % 360, _mouseAbsolute.y % 360);

    if (clampInDegrees.x < 360)
    {
      _mouseAbsolute.x = Mathf.Clamp(_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);
    }

    if (clampInDegrees.y < 360)
    {
      _mouseAbsolute.y = Mathf.Clamp(_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);
    }
  }

  void SetModeWalk()
  {
    if (walkTouch != null || Input.GetKey(KeyCode.W))
    {
      playerController.OnSetModeWalk(true);
    }
    else
    {
      playerController.OnSetModeWalk(false);
    }
  }

  void SetupCursor()
  {
    if (lockCursor)
    {
      Cursor.lockState = CursorLockMode.Locked;
    }
    else
    {
      Cursor.lockState = CursorLockMode.None;
    }
  }
  void Update()
  {
    SetupCursor();
    GetFirstTouch();
    // Runs after GetFirstTouch, so a touch claimed this frame already counts for walking.
    SetModeWalk();
    UpdateWalkTouch();
    UpdateCameraTouch();
    if (canMove)
    {
      UpdateMouseAbsolute();
      //Rotates the character on it's X axis.
      Quaternion yQuaternion = targetOrientation;
      // Yaw about up, then pitch about left, both on top of the starting orientation; the Lerp
      // below moves smooth * deltaTime of the way each frame, e.g. 5 * 0.02 = 10%.
      yQuaternion *= Quaternion.AngleAxis(_mouseAbsolute.x, Vector3.up);
      yQuaternion *= Quaternion.AngleAxis(_mouseAbsolute.y, Vector3.left);

      //Smoothly interpolate the current rotation from it's current value to the target rotation's value.
      transform.localRotation = Quaternion.Lerp(transform.localRotation, yQuaternion, smooth * Time.deltaTime);
    }
  }

  public static void SetupSensitivity()
  {
    // The saved multiplier is applied to each new delta, not to the deltas already buffered.
    active.prefSense = PlayerPrefs.GetFloat("Sensitive");
  }

  public static void ForbidMoves(bool value)
  {
    // Passing true stops Update from reading look input and rotating.
    active.canMove = !value;
  }

  public static void Reset()
  {
    active._mouseAbsolute = Vector2.zero;
  }

  public static void SetValue(Vector2 value)
  {
    active._mouseAbsolute = value;
  }
}
