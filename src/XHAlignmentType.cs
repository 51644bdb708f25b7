using UnityEngine;

/// <summary>
/// Left is 0, so an unset alignment means left-aligned text.
/// </summary>
public enum XHAlignmentType
{
    //文字左对齐
    Left,
    //文字居中对齐
    Center,
    //文字右对齐
    Right
}
