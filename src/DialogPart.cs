/*
 * Holds one dialog box's references: a portrait, name label, content label and pointer object for
 * both the left and the right speaker.
 */
using UnityEngine;

public struct DialogPart
{
    public GameObject box;
    public UITexture leftTexture;
    public UILabel leftNameLabel;
    public UILabel leftContentLabel;
    public GameObject leftPoint;
    public UITexture rightTexture;
    public UILabel rightNameLabel;
    public UILabel rightContentLabel;
    public GameObject rightPoint;
}
