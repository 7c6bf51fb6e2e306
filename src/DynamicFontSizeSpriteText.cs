using System;
using UnityEngine;

/// <summary>
/// The SpriteText the scripts use for player names (BallSelection, LeftPanel, LevelController,
/// NameEntry); they only set and read its Text.
/// </summary>
[Serializable]
public class DynamicFontSizeSpriteText : SpriteText
{
}
