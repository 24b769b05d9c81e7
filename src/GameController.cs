namespace game
{
    public static class GameController
    {
        /// <summary> Set by the map when a level starts: 105 is level 5 of the second variant </summary>
        public static int Current_level_number;
        public static bool isCollectorMode;
    }
}
