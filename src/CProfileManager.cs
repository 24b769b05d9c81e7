/*
 * Keeps the single player profile as text keys and values. The profile is read lazily from
 * profile.txt on first access and written back whole by saveProfile. Numbers are stored as text.
 * getProperty treats a missing or unparsable value as 0, and the difficulty falls back to NORMAL
 * in the same way. Setters change only the in-memory map until saveProfile is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace game
{
    public enum DIFFICULTY_NAMES
    {
        NORMAL,
        EASY
    }

    /// <summary>
    /// The one player profile: key=value lines in profile.txt, read on first use.
    /// </summary>
    public static class CProfileManager
    {
        private static string profilePath = "profile.txt";
        private static Dictionary<string, string> profile;

        private static Dictionary<string, string> Profile
        {
            get
            {
                if (profile == null)
                {
                    profile = new Dictionary<string, string>();
                    if (isExist())
                    {
                        foreach (string line in File.ReadAllLines(profilePath))
                        {
                            // Splits each line at its first '=', so a value may contain '='. Lines
                            // with no '=', or that start with '=', are skipped. A repeated key
                            // keeps its last value.
                            int eq = line.IndexOf('=');
                            if (eq > 0)
                                profile[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                    }
                }
                return profile;
            }
        }

        public static DIFFICULTY_NAMES CurrentProfileDifficulty
        {
            get
            {
                DIFFICULTY_NAMES difficulty;
                // Enum.TryParse here is case-sensitive, so "EASY" gives EASY, but "easy" fails and
                // gives NORMAL.
                if (Profile.TryGetValue("difficulty", out string value) && Enum.TryParse(value, out difficulty))
                    return difficulty;
                return DIFFICULTY_NAMES.NORMAL;
            }
        }

        public static bool isExist()
        {
            return File.Exists(profilePath);
        }

        /// <summary> The number stored under key, 0 when there is none </summary>
        public static int getProperty(string key)
        {
            int value;
            if (Profile.TryGetValue(key, out string text) && int.TryParse(text, out value))
                return value;
            return 0;
        }

        public static void setProperty(string key, int value)
        {
            Profile[key] = value.ToString();
        }

        public static void SetString(string key, string value)
        {
            Profile[key] = value;
        }

        public static void saveProfile()
        {
            // Writes the whole map back to the file. Going through Profile first loads any
            // existing file, so keys that were never touched are kept.
            File.WriteAllLines(profilePath, Profile.Select(p => p.Key + "=" + p.Value));
        }
    }
}
