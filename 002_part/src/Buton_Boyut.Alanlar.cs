using System;
using UnityEngine;

public partial class buton_boyut : MonoBehaviour
{
    // Inspector fields: the screen width is divided by geni, the screen height by uzun.
    public float geni;
    public float uzun;
    public float art;
}
