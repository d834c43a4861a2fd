/*
 * Groups window glazing materials under one named construction. Materials starts as an empty
 * observable collection, so adding or removing items raises change notifications, while each
 * WindowMaterialItem notifies its own edits.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace DorroNex.ViewModels
{
    public partial class RevisedWindowConstructionItem : ObservableObject
    {
        [ObservableProperty] private string name;
        [ObservableProperty] private string type;
        [ObservableProperty] private string identifier;
        
        public ObservableCollection<WindowMaterialItem> Materials { get; set; }
        
        public RevisedWindowConstructionItem()
        {
            Materials = new ObservableCollection<WindowMaterialItem>();
        }
    }
}
