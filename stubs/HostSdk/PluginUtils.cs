// Stand-in for the capture host's plug-in utilities: logging and settings handed on to the host,
// array helpers, and the base form of plug-in dialogs.
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PriraTor.Interfaces;
using PriraTor.PluginUtils.Logging;

namespace PriraTor.PluginUtils.Logging
{
    public enum LogLevel { Detail, Normal, Warning, Severe, Error }
}

namespace PriraTor.PluginUtils.Common
{
    public enum SettingStores { UserFilesOnly, SharePoint, Repository, Global }

    /// <summary>Hands each message to the host's log.</summary>
    public class PluginLogger
    {
        private readonly ILogging _log;

        public PluginLogger(ILogging log) { _log = log; }

        public void LogInfoDetail(string message) { _log.Log(LogLevel.Detail, message); }
        public void LogInfoNormal(string message) { _log.Log(LogLevel.Normal, message); }
        public void LogWarnNormal(string message) { _log.Log(LogLevel.Warning, message); }
        public void LogWarnSevere(string message) { _log.Log(LogLevel.Severe, message); }
        public void LogErrorSevere(string message) { _log.Log(LogLevel.Error, message); }
        public void LogException(Exception ex) { _log.Log(LogLevel.Error, ex.ToString()); }

        public void LogUserErrorMessage(string message)
        {
            _log.Log(LogLevel.Error, message);
            _log.ShowUserError(message);
        }
    }

    /// <summary>Reads the host's settings for the plug-in.</summary>
    public class PluginSettings
    {
        private readonly ISystemSettings _settings;
        private readonly PluginLogger _logger;

        public PluginSettings(ISystemSettings settings, PluginLogger logger)
        {
            _settings = settings;
            _logger = logger;
        }

        /// <summary>
        /// Replaces each {name} with the host setting of that name (when host_settings is set) and
        /// each %NAME% with the environment variable (when environment is set). A secret value is
        /// not written to the log.
        /// </summary>
        public string ReplacePlaceholders(string text, bool host_settings, bool environment, bool secret)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            string result = text;
            if (host_settings)
                result = Regex.Replace(result, @"\{(\w+)\}", m => _settings.GetSetting(m.Groups[1].Value) ?? m.Value);
            if (environment)
                result = Environment.ExpandEnvironmentVariables(result);

            _logger.LogInfoDetail("Placeholders replaced: " + (secret ? "********" : result));
            return result;
        }
    }

    public static class ArrayUtil
    {
        /// <summary>Appends an item; a null array becomes a new one.</summary>
        public static void Append<T>(ref T[] array, T item)
        {
            array = array ?? new T[0];
            Array.Resize(ref array, array.Length + 1);
            array[array.Length - 1] = item;
        }

        /// <summary>Joins two arrays; either may be null, and two nulls give null.</summary>
        public static T[] Combine<T>(T[] first, T[] second)
        {
            if (first == null) return second;
            if (second == null) return first;
            T[] result = new T[first.Length + second.Length];
            first.CopyTo(result, 0);
            second.CopyTo(result, first.Length);
            return result;
        }
    }
}

namespace PriraTor.PluginUtils.Forms
{
    using PriraTor.PluginUtils.Common;

    /// <summary>The base of every plug-in dialog: a Form with the plug-in's logger and settings.</summary>
    public class BaseForm : Form
    {
        protected PluginLogger _pluginLogger;

        public BaseForm(PluginSettings settings, PluginLogger logger)
        {
            _pluginLogger = logger;
        }

        /// <summary>Where the host keeps this dialog's settings.</summary>
        public SettingStores SettingsStore { get; set; }
    }
}
