using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Writes the settings of Game_Controller to a file in Application.persistentDataPath and reads
/// them back.
/// </summary>
public static class SaveSystem
{
    static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    static string Save_Path()
    {
        return Path.Combine(Application.persistentDataPath, "settings.json");
    }

    public static void SaveData(Game_Controller controller)
    {
        GameData data = new GameData
        {
            sound = controller.Sound_Slider.value == 0,
            music = controller.Music_Slider.value == 0,
            language = controller.Language_Name.text
        };

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Save_Path(), JsonSerializer.Serialize(data, options));
    }

    // Null when nothing has been saved yet.
    public static GameData LoadData()
    {
        if (!File.Exists(Save_Path()))
        {
            return null;
        }
        return JsonSerializer.Deserialize<GameData>(File.ReadAllText(Save_Path()), options);
    }
}
