using System;
using UnityEngine;

public partial class font_boyut1 : MonoBehaviour
{
    // Inspector field: the screen width is divided by boyut for the font size.
    public int boyut;
}
