/*
 * Keeps one shared settings view model, created by the static initializer and reached through a
 * static property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DorroNex.Models;
using CommunityToolkit.Mvvm.Input;
using Rhino;
using Rhino.UI;
using Newtonsoft.Json;
using Tgk.Core;
using Tgk.Http;
using System.Windows;
using System.Net.Http;

namespace DorroNex.ViewModels
{
    public partial class ViewModel_GeneralSetting : ViewModel
    {
        /// <summary>
        /// The private setter means only this class can replace the shared instance.
        /// </summary>
        public static ViewModel_GeneralSetting Instance { get; private set; } = new ViewModel_GeneralSetting();
    }
}
