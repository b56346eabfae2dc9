/*
 * Holds Music, Fon and Stop fields but defines no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenWorld : MonoBehaviour
{
    public GameObject Music;
    public RectTransform Fon;
    bool Stop;
}
