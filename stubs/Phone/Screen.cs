// The phone's screen, standing in for the device's display and touch: it shows the top page (a popup over the
// application's page), lists the texts a person sees, and sends the taps, clicks and typing a person makes (typing
// empties the field, then enters the text key by key).
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static Android.App.Phone;

namespace GarteTia.Phone
{
    public static class Screen
    {
        public static Page Top => OnMainThread(() =>
        {
            var popups = PopupNavigation.Instance.PopupStack;
            return popups.Count > 0 ? popups[popups.Count - 1] : Shown(Application.Current?.MainPage);
        });

        static Page Shown(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return Shown(navigation.Navigation.ModalStack.LastOrDefault() ?? navigation.CurrentPage);
                case FlyoutPage flyout:
                    return flyout.IsPresented ? flyout.Flyout : Shown(flyout.Detail);
                default:
                    return page;
            }
        }

        public static List<Element> Visible(Element root = null)
        {
            return OnMainThread(() => Walk(root ?? Top).ToList());
        }

        static IEnumerable<Element> Walk(Element root)
        {
            if (root == null || (root is VisualElement visual && !visual.IsVisible))
            {
                yield break;
            }
            yield return root;
            IEnumerable<Element> children = ((IElementController)root).LogicalChildren;
            if (root is ListView list)
            {
                var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                children = Enumerable.Range(0, rows.Count).Select(i => (Element)rows[i]);
                if (list.Header is Element header) children = new[] { header }.Concat(children);
                if (list.Footer is Element footer) children = children.Concat(new[] { footer });
            }
            else if (root is ViewCell cell)
            {
                children = new Element[] { cell.View };
            }
            foreach (var child in children)
            {
                foreach (var element in Walk(child))
                {
                    yield return element;
                }
            }
        }

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                case Entry entry:
                    return string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                case Editor editor:
                    return string.IsNullOrEmpty(editor.Text) ? editor.Placeholder : editor.Text;
                case Button button:
                    return button.Text;
                case DatePicker picker:
                    return picker.Date.ToString(picker.Format);
                case Page page:
                    return page.Title;
                default:
                    return null;
            }
        }

        public static List<string> Texts(Element root = null)
        {
            return OnMainThread(() => Visible(root).Select(TextOf).Where(t => !string.IsNullOrWhiteSpace(t)).ToList());
        }

        public static string Describe()
        {
            return OnMainThread(() => Top == null ? "(nothing shown)" : $"[{Top.GetType().Name}] " + string.Join(" | ", Texts(Top)));
        }

        public static T Find<T>(string text = null, Element root = null) where T : Element
        {
            var found = Visible(root).OfType<T>().FirstOrDefault(e => text == null || TextOf(e) == text
                || (e is Entry entry && entry.Placeholder == text));
            return found ?? throw new InvalidOperationException($"No {typeof(T).Name} '{text}' on {Describe()}");
        }

        public static void Type(string placeholder, string text)
        {
            var entry = Visible().OfType<InputView>().First(e => (e as Entry)?.Placeholder == placeholder || (e as Editor)?.Placeholder == placeholder);
            if (!string.IsNullOrEmpty(entry.Text))
            {
                OnMainThread(() => entry.Text = "");
            }
            foreach (var key in text)
            {
                OnMainThread(() => entry.Text = (entry.Text ?? "") + key);
            }
        }

        public static void Tap(string text)
        {
            Tap(Visible().First(e => TextOf(e) == text || (e as Image)?.Source is FileImageSource file && file.File == text));
        }

        public static void Press(string imageFile)
        {
            var button = Visible().OfType<ImageButton>().FirstOrDefault(b => b.Source is FileImageSource file && file.File == imageFile);
            OnMainThread((button ?? throw new InvalidOperationException($"No button '{imageFile}' on {Describe()}")).SendClicked);
        }

        public static void Tap(Element element)
        {
            OnMainThread(() => Touch(element));
        }

        static void Touch(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is Button button)
                {
                    ((IButtonController)button).SendClicked();
                    return;
                }
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return;
                }
                if (e is Cell cell && cell.Parent is ListView list)
                {
                    list.NotifyRowTapped(((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGlobalIndexOfItem(cell.BindingContext), cell);
                    return;
                }
            }
            throw new InvalidOperationException("Nothing to tap at " + TextOf(element));
        }
    }
}
