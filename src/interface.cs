using UnityEngine;
using System;

using UnityEngine.EventSystems;
using UnityEngine.UI;

/// Receives gaze events from the GazePointer. Required component on the game object the GazePointer
/// intersects with.
public interface IGvrGazeResponder {

  /// Called when the user is looking on a GameObject with this script,
  /// as long as it is set to an appropriate layer (see GvrGaze).
  /// This can also be an abstract event triggered via the controller.
  void OnGazeEnter();

  /// Called when the user stops looking on the GameObject, after OnGazeEnter
  /// was already called.
  /// This can also be an abstract event triggered via the controller.
  void OnGazeExit();

  /// Called when the trigger event is initiated by this GameObject, such as
  /// a tap on the Gvr controller touchpad or a controller button press.
  void OnGazeTrigger();
}

/// Event Handler interface for Gaze events. An EventSystem must exist to
/// receive events. Leverage the GazeInputModule on the main camera in VR
/// or align the ray with the mouse for non-VR app testing.
public interface IGvrPointerHoverHandler : IEventSystemHandler
{
    /// <summary>
    /// Handle the GVR event
    /// </summary>
    /// <param name="eventData">Event data.</param>
    void OnGvrPointerHover(PointerEventData eventData);
}

/// Simple public interface to perform raycasts with the GVR input module. The events of
/// GvrPointerGraphicRaycaster are dispatched to the GvrPointerHoverHandler events on
/// intersected game objects.
///
/// There are two modes of operation.
/// 1: Provide another script with a known player head object (for VR).
/// 2: Set a secondary mouse input method that will follow the mouse position (for non-VR).
///
/// For the most part the GvrPointer class is automatically driven by the GvrInputModule.
/// However, you can also provide alternative pointer control schemes by supplying a
/// different gameobject with a IGvrPointer component. A mouse controlled pointer
/// still requires an EventSystem with the GvrPointerInputModule, but
/// it does not need a GvrInputModuleObject.
public interface IGvrPointer
{
    
    /// <summary>Enables this instance.</summary>
    /// <remarks>Triggered by <see cref="GvrPointerInputModule.OnEnable"/>.</remarks>
    void OnInputModuleEnabled();

    /// <summary>Disables this instance.</summary>
    /// <remarks>Triggered by <see cref="GvrPointerInputModule.OnDisable"/>.</remarks>
    void OnInputModuleDisabled();

    /// <summary>This is called when the pointer begins hovering over an object
    /// (or stops hovering over an object). It is up to each individual pointer
    /// implementation to decide what information about the object it needs to
    /// report.</summary>
    /// <remarks>Triggered by <see cref="GvrPointerInputModule.OnEnterObject"/>.</remarks>
    void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition,
                        Ray intersectionRay, bool isInteractive);

    /// <summary> This is called continuously when the pointer is hovering over an object
    /// (or stops hovering over an object). It is up to each individual pointer
    /// implementation to decide what information about the object it needs to
    /// report.</summary>
    /// <remarks>Triggered by <see cref="GvrPointerInputModule.OnHoverObject"/>.</remarks>
    void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition,
                        Ray intersectionRay, bool isInteractive);

    /// <summary>This is called when the pointer has stopped hovering over an object.
    /// It is up to each individual poitner implementation to decide hwat information
    /// about the object it needs to report.</summary>
    /// <remarks>Triggered by <see cref="GvrPointerInputModule.OnExitObject"/>.</remarks>
    void OnPointerExit(GameObject targetObject);

    /// <summary>Pointer button was just pressed down.</summary>
    /// <remarks>Triggered by <see cref="GvrPointerInputModule.HandleMouseTriggerDown"/>.</remarks>
    void OnPointerClickDown();

    /// <summary>Pointer button was just released.</summary>
    /// <remarks>Triggered by <see cref="GvrPointerInputModule.HandleMouseTriggerUp"/>.</remarks>
    void OnPointerClickUp();

    /// <summary>Get the maximum distance at which the GvrPointerGraphicRaycaster ray should be cast.</summary>
    /// <returns>The maximum distance within which the pointer is interacting with the UI. </returns>
    float GetMaxPointerDistance();

    /// <summary>Depending on the pointer implementation, the pointer object can be 
    /// moved to intersect the reticle at ReticleDistanceInMeters. Returning null
    /// keeps the pointer at the standard location at the end of the raycast.</summary>
    /// <returns>The transform whose position should be updated in the reticle tick.</returns>
    Transform GetPointerTransform();

    /// <summary>Get the pointer's desired 'enter' and 'exit' radii.</summary>
    /// <param name="enterRadius">Threshold radius for entering the reticle's 'goal range'.</param>
    /// <param name="exitRadius">Threshold radius for exiting the reticle's 'goal range'.</param>
    void GetPointerRadius(out float enterRadius, out float exitRadius);

    /// <summary>Whether to apply the ExitRadius (instead of the EnterRadius) during raycasting.</summary>
    bool ShouldUseExitRadiusForRaycast { get; set; }
}

/// Public interface for page transitions.
public interface IUITransition {
  // Initialize the transition.
  void TransitionIn(Transform toTransition, Action completeCallback, Action interruptCallback);

  // Finish the transition.
  void TransitionOut(Transform toTransition, Action completeCallback, Action interruptCallback);
}
/// The interface between GvrScrollView component's manager methods and the code that is
/// responsible for creating and destroying RectTransform objects that will serve as pages inside
/// the view.
///
/// Ownership/lifetime of the objects returned/passed by ProvidePage() and RemovePage() is
/// clearly defined: ProvidePage() creates newly owned instance (which might come from some pool)
/// RemovePage() destroys the instanced passed in (or puts it back into the pool).
///
/// GetSpacing() returns spacing in "dp" size unit
///
/// Make sure that all local scales of all the pages are set to 1.0
public interface IPageProvider {
  /// <summary>
  /// Gap between neighbouring pages, in dp.
  /// </summary>
  float GetSpacing();

  int GetNumberOfPages();

  /// <summary>
  /// The returned page becomes owned by the view and needs a local scale of 1.0.
  /// </summary>
  RectTransform ProvidePage(int index);

  /// <summary>
  /// The page given here is destroyed or pooled, so the caller must not use it afterwards.
  /// </summary>
  void RemovePage(int index, RectTransform page);
}
