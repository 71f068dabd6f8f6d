/*
 * Stretches this object's GUITexture over the whole screen at startup and centres it on its
 * transform position.
 */
using System;
using UnityEngine;

[Serializable]
public class back_boyut : MonoBehaviour
{
    new public virtual void Start()
    {
        int x = Screen.width;
        // Rect is a struct, so the inset is copied, edited and assigned back; editing
        // pixelInset.width directly would not compile.
        Rect temp = this.guiTexture.pixelInset;
        temp.width = x;
        this.guiTexture.pixelInset = temp;
        int y = Screen.height;
        temp = this.guiTexture.pixelInset;
        temp.height = y;
        this.guiTexture.pixelInset = temp;
        // Halving after the size is set puts the inset's origin at minus half the screen, e.g.
        // -400 for an 800-pixel width.
        float tempx = this.guiTexture.pixelInset.width / -2;
        temp = this.guiTexture.pixelInset;
        temp.x = tempx;
        this.guiTexture.pixelInset = temp;
        float tempy = this.guiTexture.pixelInset.height / -2;
        temp = this.guiTexture.pixelInset;
        temp.y = tempy;
        this.guiTexture.pixelInset = temp;
    }

    new public virtual void Main()
    {
    }
}
