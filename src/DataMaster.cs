/// <summary>
/// The game's shared enums. The order of each enum is part of its meaning: the code compares
/// values and indexes arrays with them.
/// </summary>
namespace DataMaster
{
    /// <summary>
    /// The five colours come first (0 to 4) and index the per-colour sprites and goals; End counts
    /// them and also means "none", and Horizon is the same line between the colours and the rest.
    /// A bomb (6) can be touched like a colour; below Over are the plain matchable balls, below
    /// UFO the ordinary ones.
    /// </summary>
    public enum BallType
    {
        Yellow, Green, Red, Puple, Blue,
        End, Horizon = End, Bomb,
        Over, Link, UFO, Rock, Boss, Drop,
        Normal, Star, Sun, Moon, Bomb1, Bomb2, BombS, BombM, BombL, Gold_buster
    }

    public enum BombType { BombS, BombM, BombL, End }

    public enum GoalType { Star, Special, Rock, Jelly, Drop, Score, Boss, UFO, Over, ClearAllStar, Combo, Time, Turn, End }

    /// <summary>Hammer to Bomb are the four item slots; End bounds them and means "no item".</summary>
    public enum ItemType { Hammer, Rainbow, Pallette, Bomb, End, Hint4 }

    public enum KillEffectType { Good, Amazing, Perfect }

    /// <summary>Saved as an int. Eng is another name for English.</summary>
    public enum LanguageType
    {
        English, Korean, ChineseSm, ChineseTr, Japanese, Spanish, Portuguese, Russian, Italian, German,
        French, Indonesian, Thai, Arabic, Vietnamese, Eng = English
    }

    /// <summary>The stage data gives Move for a move limit, which the play code calls Turn: one value.</summary>
    public enum LimitType { Turn, Time, End, Move = Turn }

    public enum RankGameType { Time, Turn, Combo, Survive, Over, End }

    public enum AdRequestType { Gold, ContinueGame, HeartCharge }
}
