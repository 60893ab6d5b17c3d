using System;

/// <summary>
/// A gem pack of the shop; LevelManager keeps a list of them and reads no member.
/// </summary>
[Serializable]
public class GemProduct
{
}
