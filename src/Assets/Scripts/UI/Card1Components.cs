/*
 * Holds inspector-set references to one card's stars, fraction texts, star count text, continue
 * prompt and yellow bars.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Card1Components : MonoBehaviour
{
    public List<GameObject> Stars;
    public List<TextMeshProUGUI> Fractions;
    public TextMeshProUGUI NumStarsText;
    public GameObject ClickToContinueObject;
    public List<GameObject> YellowBars;
}
