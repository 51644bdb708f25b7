/*
 * Enum with two values telling a sprite apart from a texture, numbered zero and one.
 */
using UnityEngine;

public enum PictureType
{
    Sprite,
    Texture
}
