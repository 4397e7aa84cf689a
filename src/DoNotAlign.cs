using UnityEngine;

/// <summary>
/// Marks a renderer that AlignMe leaves out of the box it aligns.
/// </summary>
public class DoNotAlign : MonoBehaviour {

}
