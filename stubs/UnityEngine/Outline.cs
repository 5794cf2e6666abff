// Stand-in for the Asset Store package QuickOutline: a renderer effect, here a component that holds its colour and width.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color OutlineColor = Color.white;
    public float OutlineWidth = 2f;
}
