namespace Valdalia
{
    /// <summary>
    /// One value per pick-up whose use counts towards achievements; the value is the index sent to
    /// the meta server, so values are only ever appended.
    /// </summary>
    public enum AchievementPickUpEnum
    {
        Speed,
        SpeedDown,
        Resistance,
        Invisible,
        Immortal,
        Magnet,
        Langolier,
        MassUp,
        ShockWave,
        Push,
        PushBody,
        BeatOutMass,
        DefaultBullet,
        EatingBullet,
        AstralBullet,
        Trap
    }
}
