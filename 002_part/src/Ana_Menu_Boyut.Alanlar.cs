using System;
using UnityEngine;

public partial class ana_menu_boyut : MonoBehaviour
{
    // Inspector fields: the screen width is divided by geni for the width and by uzun for the height.
    public float geni;
    public float uzun;
    public float art;
}
