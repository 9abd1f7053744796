/*
 * Close-up camera that behaves just as CameraPlay and adds nothing.
 */
using UnityEngine;

public class CameraCloseUp : CameraPlay 
{

}
