/*
 * Holds inspector-set references to one card's top text, item list texts, fraction texts and
 * continue prompt.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Card2Components : MonoBehaviour
{
    public TextMeshProUGUI TopText;
    public List<TextMeshProUGUI> ItemLists;
    public List<TextMeshProUGUI> Fractions;
    public GameObject ClickToContinue;
}
