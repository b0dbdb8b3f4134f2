/*
 * Each frame, turns this object on the horizontal plane to face back toward the AR camera, then
 * adds RotOffset.
 */
using UnityEngine;



public class PreviewManager : MonoBehaviour
{
    public Transform ARCamTrans;

    private float RotOffset = 0f;


    private void Update()  
    {
        transform.rotation = Quaternion.Euler(0, RotOffset, 0) * Quaternion.LookRotation(new Vector3(-ARCamTrans.forward.x, 0, -ARCamTrans.forward.z));
    }
}
