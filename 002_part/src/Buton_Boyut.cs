/*
 * Sizes this object's GUITexture at startup, with width from screen width over geni and height
 * from screen height over uzun, each enlarged by art. It then centres the inset on the transform
 * by minus half its size.
 */
using System;
using UnityEngine;

[Serializable]
public partial class buton_boyut : MonoBehaviour
{
    public buton_boyut()
    {
        art = 1.01f;
    }

    new public virtual void Start()
    {
        float ratiox = Screen.width / geni;
        float longratio = Screen.height / uzun;
        float x = ratiox * art;
        Rect temp = this.guiTexture.pixelInset;
        temp.width = x;
        this.guiTexture.pixelInset = temp;
        float y = longratio * art;
        temp = this.guiTexture.pixelInset;
        temp.height = y;
        this.guiTexture.pixelInset = temp;
        // The offset reads the width already written above, so the size steps must come first.
        float tempx = -this.guiTexture.pixelInset.width / 2;
        temp = this.guiTexture.pixelInset;
        temp.x = tempx;
        this.guiTexture.pixelInset = temp;
        float tempy = -this.guiTexture.pixelInset.height / 2;
        temp = this.guiTexture.pixelInset;
        temp.y = tempy;
        this.guiTexture.pixelInset = temp;
    }

    new public virtual void Main()
    {
    }
}
