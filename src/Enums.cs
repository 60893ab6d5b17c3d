/// <summary>
/// The level's goal, read from the MODE line of a level file.
/// </summary>
public enum Target
{
    SCORE,
    COLLECT,
    INGREDIENT,
    BLOCKS
}

/// <summary>
/// What the level's Limit counts, read from the LIMIT line of a level file.
/// </summary>
public enum LIMIT
{
    MOVES,
    TIME
}

public enum Ingredients
{
    None,
    Ingredient1,
    Ingredient2
}

/// <summary>
/// A plain item of color c is collected by the value c + 1.
/// </summary>
public enum CollectItems
{
    None,
    Item1,
    Item2,
    Item3,
    Item4,
    Item5,
    Item6
}

public enum ItemsTypes
{
    RED_ITEM,
    INGREDIENT
}

/// <summary>
/// Each is one digit of a level file's grid token, so the order matters.
/// </summary>
public enum SquareTypes
{
    NONE,
    EMPTY,
    BLOCK,
    WIREBLOCK,
    SOLIDBLOCK,
    EMPTY1,
    WIREBLOCK1
}

public enum FindSeparating
{
    NONE,
    HORIZONTAL,
    VERTICAL
}

/// <summary>
/// Rewarded ads are not part of this game; InitScript only keeps a field of this type.
/// </summary>
public enum RewardedAdsType
{
}
