// Stand-in for XF.Material's MaterialMenuButton: an icon button opening a menu of choices; picking one raises MenuSelected.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using XF.Material.Forms.Models;

namespace XF.Material.Forms.Models
{
    public class MaterialMenuResult
    {
        public MaterialMenuResult(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}

namespace XF.Material.Forms.UI
{
    public class MenuSelectedEventArgs : EventArgs
    {
        public MenuSelectedEventArgs(MaterialMenuResult result)
        {
            Result = result;
        }

        public MaterialMenuResult Result { get; }
    }

    public class MaterialMenuButton : MaterialIconButton
    {
        public static readonly BindableProperty ChoicesProperty =
            BindableProperty.Create(nameof(Choices), typeof(IList<string>), typeof(MaterialMenuButton));

        public event EventHandler<MenuSelectedEventArgs> MenuSelected;

        public IList<string> Choices
        {
            get => (IList<string>)GetValue(ChoicesProperty);
            set => SetValue(ChoicesProperty, value);
        }

        public Color MenuTextColor { get; set; } = Color.Black;

        /// <summary>
        /// The person taps the button and picks the choice at <paramref name="index"/> from the menu it opens.
        /// </summary>
        public void SelectChoice(int index)
        {
            if (Material.Application == null)
            {
                throw new InvalidOperationException("Material.Init must be called before a menu is opened");
            }
            if (!IsVisible || !IsEnabled)
            {
                throw new InvalidOperationException("The menu button is not shown or not enabled");
            }
            if (Choices == null || index < 0 || index >= Choices.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "The menu has no choice at this index");
            }
            MenuSelected?.Invoke(this, new MenuSelectedEventArgs(new MaterialMenuResult(index)));
        }
    }
}
