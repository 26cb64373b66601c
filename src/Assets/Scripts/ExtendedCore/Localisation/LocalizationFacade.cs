/*
 * Static entry point to localization. It loads the LocalizationData asset from Resources on first
 * use, caches it, and forwards text, id-list and best-language queries to it.
 */
using System.Linq;
using Torvalio.Localization;
using UnityEngine;

public static class LocalizationFacade
{
    private const string pathToPrefab = "LocalizationData";




    static LocalizationData fileLocalization;
    private static LocalizationData GetCurrentFile() {
        // Retries the load on later calls while the cache is still null.
        if(fileLocalization == null) {
            fileLocalization = Resources.Load<LocalizationData>(pathToPrefab);
        }

        // A failure is only logged, so the forwarding methods receive null.
        if(fileLocalization == null) {
            Debug.LogError("не удалось загрузить файл локализации");
        }
        return fileLocalization;
    }

    public static string[] GetAvailableTexts() {
        return GetCurrentFile().availableTexts.Select(a => a.id).ToArray();
    }

    public static string GetTextById(string targetId) {
        return GetCurrentFile().FindText(targetId);
    }

    public static SystemLanguage GetBestLanguage() {
        return GetCurrentFile().GetBestLanguage();
    }
}
