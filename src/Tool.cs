using System;
using UnityEngine;

public class Tool {
    // Ends the app.
    public static void ExitApp() {
        Application.Quit();
    }

    // The week of the month of today, from 1; a week starts on Sunday.
    public static int GetCurrentWeekOfMonth() {
        DateTime today = DateTime.Today;
        DateTime first = new DateTime(today.Year, today.Month, 1);
        return (today.Day - 1 + (int)first.DayOfWeek) / 7 + 1;
    }

    // The sprite of that name, or null.
    public static Sprite GetSprite(Sprite[] sprites, string name) {
        for (int i = 0; sprites.Length > i; ++i) {
            if (sprites[i].name == name) {
                return sprites[i];
            }
        }
        return null;
    }
}
