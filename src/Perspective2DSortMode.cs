/*
 * Forces this camera to sort transparent objects orthographically, also while in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class Perspective2DSortMode : MonoBehaviour {

    void Awake() {
        GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
    }
}
