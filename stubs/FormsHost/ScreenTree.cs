// Stands in for the phone (the Android head): its screen, drawn as text. Walks the visible views of a
// page, writes one line per view that shows something, and finds the view a finger would tap.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace FormsHost
{
    static class ScreenTree
    {
        const int MaxRows = 20;

        /// <summary>The children as the screen shows them: a list's realized cells, a cell's view.</summary>
        public static IEnumerable<Element> Children(Element element)
        {
            if (element is ListView list)
            {
                if (list.HeaderElement != null)
                    yield return list.HeaderElement;
                foreach (Cell cell in Cells(list))
                    yield return cell;
                if (list.FooterElement != null)
                    yield return list.FooterElement;
                yield break;
            }
            if (element is ViewCell viewCell)
            {
                if (viewCell.View != null)
                    yield return viewCell.View;
                yield break;
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
                yield return child;
            if (element is Label label && label.FormattedText != null)
            {
                foreach (Span span in label.FormattedText.Spans)
                    yield return span;
            }
        }

        static IEnumerable<Cell> Cells(ListView list)
        {
            ITemplatedItemsList<Cell> items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < items.Count; i++)
                yield return items[i];
        }

        static bool Shown(Element element) =>
            !(element is VisualElement visual) || visual.IsVisible;

        static bool Enabled(Element element) => element switch
        {
            VisualElement visual => visual.IsEnabled,
            Cell cell => cell.IsEnabled,
            _ => true,
        };

        /// <summary>Lets every view of the tree take part in layout, as its renderer would.</summary>
        public static void EnablePlatform(Element element)
        {
            // Only the flag is set. No renderer is created for the view, so nothing native
            // measures or draws it, and sizes come from the platform's text estimate.
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
                visual.IsPlatformEnabled = true;
            foreach (Element child in Children(element))
                EnablePlatform(child);
        }

        // ---- the text render ----

        public static string Render(Page page, string kind)
        {
            var text = new StringBuilder();
            text.Append("== ").Append(page.GetType().Name).Append(" (").Append(kind).Append(") ==").AppendLine();
            foreach (Element child in Children(page))
                Render(text, child, 0);
            return text.ToString();
        }

        static void Render(StringBuilder text, Element element, int indent, bool enabled = true)
        {
            if (!Shown(element) || element is Span)
                return;
            enabled = enabled && Enabled(element);
            string line = Describe(element, enabled);
            int inner = indent;
            if (line != null)
            {
                text.Append(' ', indent * 2).Append(line).AppendLine();
                inner = indent + 1;
            }
            if (LabelText(element) != null)
                return;
            if (element is ListView list)
            {
                if (list.HeaderElement != null)
                    Render(text, list.HeaderElement, inner, enabled);
                List<Cell> cells = Cells(list).ToList();
                // Every realized cell is walked, with no scrolled viewport deciding what is on
                // screen. Only the first 20 rows are written, and the rest are reported as a
                // count.
                for (int i = 0; i < cells.Count && i < MaxRows; i++)
                {
                    text.Append(' ', inner * 2).Append('#').Append(i);
                    if (cells[i] is TextCell textCell)
                        text.Append(' ').Append(Quote(textCell.Text)).Append(textCell.Detail == null ? "" : " " + Quote(textCell.Detail));
                    text.Append(enabled && cells[i].IsEnabled ? " [tap]" : "");
                    var row = new StringBuilder();
                    foreach (Element child in Children(cells[i]))
                        Render(row, child, inner + 1, enabled && cells[i].IsEnabled);
                    string[] rowLines = row.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
                    if (rowLines.Length == 1)
                        text.Append(' ').Append(rowLines[0].TrimStart()).AppendLine();
                    else
                        text.AppendLine().Append(row);
                }
                if (cells.Count > MaxRows)
                    text.Append(' ', inner * 2).Append("... ").Append(cells.Count - MaxRows).Append(" more rows").AppendLine();
                if (list.FooterElement != null)
                    Render(text, list.FooterElement, inner, enabled);
                return;
            }
            foreach (Element child in Children(element))
                Render(text, child, inner, enabled);
        }

        /// <summary>One line for a view that shows something; null for layout and empty views.</summary>
        static string Describe(Element element, bool enabled)
        {
            string shows = Shows(element);
            bool tap = Tappable(element);
            if (shows == null && !tap)
                return null;
            var line = new StringBuilder(element.GetType().Name);
            if (!string.IsNullOrEmpty(element.StyleId))
                line.Append(' ').Append(element.StyleId);
            if (!string.IsNullOrEmpty(shows))
                line.Append(' ').Append(shows);
            if (tap || element is InputView)
                line.Append(enabled ? (tap ? " [tap]" : "") : " (disabled)");
            return line.ToString();
        }

        static string Shows(Element element)
        {
            string labelText = LabelText(element);
            if (labelText != null)
                return Quote(labelText);
            switch (element)
            {
                case Label label:
                    string text = label.FormattedText?.ToString() ?? label.Text;
                    return string.IsNullOrEmpty(text) ? null : Quote(text);
                case Button button:
                    return Quote(button.Text);
                case Entry entry:
                    return Input(entry.Text, entry.Placeholder, entry.IsPassword);
                case Editor editor:
                    return Input(editor.Text, editor.Placeholder, false);
                case Image image:
                    return Source(image.Source);
                case ImageButton imageButton:
                    return Source(imageButton.Source) ?? "";
                case WebView webView:
                    return webView.Source is UrlWebViewSource url ? "url=" + url.Url : webView.Source != null ? "(html)" : "";
                case ListView list:
                    return "(" + Cells(list).Count() + " rows)";
                case Switch toggle:
                    return toggle.IsToggled ? "(on)" : "(off)";
                case CheckBox check:
                    return check.IsChecked ? "(checked)" : "(unchecked)";
                case Picker picker:
                    return picker.SelectedItem != null ? Quote(picker.SelectedItem.ToString()) : "(" + picker.Title + ")";
                case ActivityIndicator busy:
                    return busy.IsRunning ? "(running)" : null;
                default:
                    return null;
            }
        }

        static string Input(string text, string placeholder, bool password)
        {
            if (!string.IsNullOrEmpty(text))
                return Quote(password ? new string('*', text.Length) : text);
            return "(" + placeholder + ")";
        }

        static string Source(ImageSource source) => source switch
        {
            FileImageSource file => "img=" + file.File,
            UriImageSource uri => "img=" + uri.Uri,
            null => null,
            _ => "(image)",
        };

        static string Quote(string text)
        {
            text = (text ?? "").Replace("\r", "").Replace("\n", " / ");
            if (text.Length > 60)
                text = text.Substring(0, 57) + "...";
            return "\"" + text + "\"";
        }

        /// <summary>An image button of the app shows its caption in a LabelText property.</summary>
        static string LabelText(Element element) =>
            element.GetType().GetProperty("LabelText")?.GetValue(element) as string;

        static bool Tappable(Element element) =>
            element is IButtonController
            || (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            || (element is Label label && label.FormattedText != null
                && label.FormattedText.Spans.Any(span => span.GestureRecognizers.OfType<TapGestureRecognizer>().Any()));

        // ---- finding what to tap ----

        /// <summary>Every visible, enabled element with its path from the page, in tree order.</summary>
        static List<Element[]> Paths(Page page)
        {
            var paths = new List<Element[]>();
            var path = new List<Element> { page };
            void Walk(Element element)
            {
                if (!Shown(element) || !Enabled(element))
                    return;
                path.Add(element);
                paths.Add(path.ToArray());
                foreach (Element child in Children(element))
                    Walk(child);
                path.RemoveAt(path.Count - 1);
            }
            foreach (Element child in Children(page))
                Walk(child);
            return paths;
        }

        static IEnumerable<string> Texts(Element element)
        {
            switch (element)
            {
                case Label label:
                    yield return label.FormattedText?.ToString() ?? label.Text;
                    break;
                case Span span:
                    yield return span.Text;
                    break;
                case Button button:
                    yield return button.Text;
                    break;
                case Entry entry:
                    yield return entry.Placeholder;
                    break;
                case Editor editor:
                    yield return editor.Placeholder;
                    break;
                case TextCell cell:
                    yield return cell.Text;
                    break;
                case Image image when image.Source is FileImageSource file:
                    yield return file.File; // an image with no name or text is known by its picture
                    break;
            }
            yield return LabelText(element);
        }

        /// <summary>The last (topmost) usable element whose x:Name, else whose text (or picture's file), is the key.</summary>
        public static Element[] Find(Page page, string key, Func<Element[], bool> usable)
        {
            List<Element[]> paths = Paths(page);
            var tests = new Func<Element, bool>[]
            {
                e => e.StyleId == key,
                e => Texts(e).Any(t => t == key),
                e => string.Equals(e.StyleId, key, StringComparison.OrdinalIgnoreCase),
                e => Texts(e).Any(t => string.Equals(t, key, StringComparison.OrdinalIgnoreCase)),
            };
            foreach (Func<Element, bool> test in tests)
            {
                // The element is chosen by name or text rather than by a touch point. Exact
                // matches are tried before case-insensitive ones, and StyleId before text. Among
                // equal matches, the last in tree order, taken as the topmost, wins.
                Element[] found = paths.LastOrDefault(p => test(p[p.Length - 1]) && usable(p));
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// A finger on a view with no tap of its own lands on a tap area its own layout draws over its
        /// centre (a transparent box laid over a row's text), if there is one; views of other layouts
        /// are not looked at, as the unscrolled screen may draw them where they are not.
        /// </summary>
        public static Element[] Under(Element[] path)
        {
            if (!(path[path.Length - 1] is View target) || Tappable(target))
                return path;
            Element area = Children(path[path.Length - 2]).SkipWhile(e => e != target).Skip(1).LastOrDefault(e =>
                e is View view && view.IsVisible && view.IsEnabled && !view.InputTransparent && Tappable(view) && view.Bounds.Contains(target.Bounds.Center));
            return area == null ? path : path.Take(path.Length - 1).Append(area).ToArray();
        }

        /// <summary>The tap a finger gives: the nearest button, tap gesture or list row on the path, from its end up.</summary>
        public static Action TapAction(Element[] path)
        {
            for (int i = path.Length - 1; i > 0; i--)
            {
                Element element = path[i];
                // Clicked is sent directly, so the Pressed and Released events that a touch on an
                // Android button raises first are not raised here.
                if (element is IButtonController button)
                    return button.SendClicked;
                if (element is Span span)
                {
                    List<TapGestureRecognizer> spanTaps = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (spanTaps.Count > 0 && path[i - 1] is View owner)
                        return () => spanTaps.ForEach(t => t.SendTapped(owner));
                }
                if (element is View view)
                {
                    List<TapGestureRecognizer> taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                        return () => taps.ForEach(t => t.SendTapped(view));
                }
                if (element is Cell cell && path[i - 1] is ListView list)
                {
                    int index = ((ITemplatedItemsView<Cell>)list).TemplatedItems.IndexOf(cell);
                    return () => list.NotifyRowTapped(index, cell);
                }
            }
            return null;
        }
    }
}
