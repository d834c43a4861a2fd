/*
 * Stand-in for RhinoCommon's Rhino.PlugIns.PlugIn and LoadReturnCode and Rhino.PersistentSettings.
 * The host calls OnLoad through Load. Settings live in memory only: nothing writes them to disk, so
 * SettingsSaved, which Rhino raises after writing them, never fires here.
 */
using System;
using System.Collections.Generic;

namespace Rhino.PlugIns
{
    public abstract class PlugIn
    {
        private PersistentSettings m_settings;

        public PersistentSettings Settings => m_settings ??= new PersistentSettings();

#pragma warning disable CS0067 // never raised: see the top comment
        public event EventHandler SettingsSaved;
#pragma warning restore CS0067

        /// <summary>The plug-in assembly's version, e.g. "1.0.0.0".</summary>
        public string Version => GetType().Assembly.GetName().Version?.ToString();

        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;

        internal LoadReturnCode Load(ref string errorMessage) => OnLoad(ref errorMessage);
    }

    public enum LoadReturnCode
    {
        Success = 1,
        ErrorShowDialog = 2,
        ErrorNoDialog = 3,
    }
}

namespace Rhino
{
    public class PersistentSettings
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        internal PersistentSettings() { }

        public bool GetBool(string key, bool defaultValue) => m_values.TryGetValue(key, out object v) && v is bool b ? b : defaultValue;

        public void SetBool(string key, bool value) => m_values[key] = value;

        public int GetInteger(string key, int defaultValue) => m_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public void SetInteger(string key, int value) => m_values[key] = value;
    }
}
