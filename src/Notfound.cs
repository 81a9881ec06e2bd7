/*
 * Registers with the Vuforia trackable on the same object and moves a target transform when the
 * tracking status changes. While the marker is detected or tracked, the target is parented to the
 * marker with a 180-degree yaw, and its scale depends on the trackable's name. If tracking drops
 * after at least one detection, the target is reparented under the main camera at a fixed local
 * pose, so it stays on screen. The two private helpers enable or disable every renderer and
 * collider below this object, inactive ones included.
 */
using UnityEngine;
using Vuforia;

public class Notfound : MonoBehaviour,
                               ITrackableEventHandler
{
    private TrackableBehaviour mTrackableBehaviour;
    public Transform target;
    public GameObject otherTarget;
    /// <summary>
    /// Stays false until the first detection, so a status change reported before any detection
    /// leaves the target where it is.
    /// </summary>
    bool firstfound;

    Vector3 origposition = Vector3.zero;
    Vector3 origscale = new Vector3(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Scale used for any trackable whose name is not "wuLuMuQiCard".
    /// </summary>
    Vector3 origscaleDitie = new Vector3(1.54f, 1.54f, 1.54f);
    /// <summary>
    /// The next three values are local to the main camera and are applied only after the target is
    /// reparented to it.
    /// </summary>
    Vector3 cameraposition = new Vector3(0.02f, -3.37f, 10.44f);
    Vector3 camerarotation = new Vector3(23.795f, 182.989f, 1.255f);
    Vector3 camerascale = new Vector3(4.2f, 4.2f, 4.2f);
    #region UNITY_MONOBEHAVIOUR_METHODS

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Without a TrackableBehaviour on this object, no handler is registered and tracking
        // events never reach this script.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus,TrackableBehaviour.Status newStatus)
    {
        if( newStatus == TrackableBehaviour.Status.DETECTED||
            newStatus == TrackableBehaviour.Status.TRACKED||    
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            firstfound = true;
            target.parent = this.transform;
            // This sets the world position, not the local one, so the target goes to the world
            // origin while parented to the marker.
            target.position = origposition;
            target.rotation = Quaternion.Euler(new Vector3(0,180,0));
            // "wuLuMuQiCard" gets scale 0.5; any other name gets 1.54.
            if (mTrackableBehaviour.TrackableName == "wuLuMuQiCard")
            {
                target.localScale = origscale;
            }
            else {
                target.localScale = origscaleDitie;
            }
        }
        else if (firstfound)
        {
            // Any status other than the three above counts as lost, once firstfound is set.
            target.parent = Camera.main.transform;
            target.localPosition = cameraposition;
            target.localRotation = Quaternion.Euler(camerarotation);
            target.localScale = camerascale;
        }

    }

    #endregion // UNITY_MONOBEHAVIOUR_METHODS

    #region PRIVATE_METHODS

    private void OnTrackingFound()
    {
        // Passing true also collects components on inactive children.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);//这种方式来获得子类上的所有组件
        
        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }

        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
    }

    private void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);//这种方式来获得子类上的所有组件

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }
        // Colliders are disabled along with renderers, so hidden children cannot be hit by
        // raycasts.
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }
        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }

    #endregion // PRIVATE_METHODS
}
