/*
 * Serializable container of text lines, each edited in a multi-line inspector box.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue {

    [TextArea(3, 10)]
    public string[] words;
	
}
