// Stand-in for Tizen.NUI's application, window and layout types, which no registry serves and whose
// renderer cannot run here. NUIApplication.Run plays the host: it calls OnCreate, prints the top
// page as text, then reads "tap N" and "back" from standard input, printing the page after each,
// and calls OnTerminate at the end of input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace Tizen.Applications
{
    public class DirectoryInfo
    {
        public string Resource => AppContext.BaseDirectory + "res/";
    }
}

namespace Tizen.NUI
{
    public enum HorizontalAlignment
    {
        Begin,
        Center,
    }

    public static class LayoutParamPolicies
    {
        public const int MatchParent = -1;
    }

    public class Color
    {
        public Color(string hex)
        {
        }
    }

    public class LinearLayout
    {
        public enum Orientation
        {
            Vertical,
        }

        public Orientation LinearOrientation { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
    }

    public class Window
    {
        private readonly Navigator mNavigator = new Navigator();

        public Navigator GetDefaultNavigator()
        {
            return mNavigator;
        }
    }

    public class NUIApplication
    {
        private static readonly Window sWindow = new Window();
        private static readonly List<Button> sTappable = new List<Button>();

        public DirectoryInfo DirectoryInfo { get; } = new DirectoryInfo();

        public static Window GetDefaultWindow()
        {
            return sWindow;
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnTerminate()
        {
        }

        public void Run(string[] args)
        {
            OnCreate();
            Console.Write(Screen());
            for (string line; (line = Console.ReadLine()) != null;)
            {
                Command(line);
                Console.Write(Screen());
            }
            OnTerminate();
        }

        /// <summary>
        /// Carries out one typed command; "tap N" counts the views of the last printed screen.
        /// </summary>
        public static void Command(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var navigator = sWindow.GetDefaultNavigator();
            if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out int number) && number >= 1 && number <= sTappable.Count)
            {
                sTappable[number - 1].Tap();
            }
            else if (words.SequenceEqual(new[] { "back" }) && navigator.PageCount > 1)
            {
                navigator.Pop();
            }
            else
            {
                Console.WriteLine("? type: tap N, or back");
            }
        }

        /// <summary>
        /// The top page as text: a line each for a row and its views, or for any other view's text.
        /// </summary>
        public static string Screen()
        {
            sTappable.Clear();
            var screen = new StringBuilder("----\n");
            Render(sWindow.GetDefaultNavigator().Peek(), null, screen);
            return screen.ToString();
        }

        private static void Render(View view, List<string> row, StringBuilder screen)
        {
            var line = row ?? new List<string>();
            bool isRow = view is Button || view is DefaultTitleItem;
            if (view is Button button)
            {
                sTappable.Add(button);
                line.Add("[" + sTappable.Count + "]");
            }
            if (!string.IsNullOrEmpty(view.Token))
            {
                line.Add(view.Token);
            }
            if (row == null && !isRow)
            {
                Print(line, screen);
            }
            foreach (var child in view.Children)
            {
                Render(child, row ?? (isRow ? line : null), screen);
            }
            if (row == null && isRow)
            {
                Print(line, screen);
            }
        }

        private static void Print(List<string> line, StringBuilder screen)
        {
            if (line.Count > 0)
            {
                screen.AppendLine(string.Join(" ", line));
                line.Clear();
            }
        }
    }
}

namespace Tizen.NUI.Binding
{
    public class BindableProperty
    {
        internal BindableProperty(Action<View, object> set)
        {
            Set = set;
        }

        internal Action<View, object> Set { get; }
    }

    public class DataTemplate
    {
        private readonly Func<object> mLoadTemplate;

        public DataTemplate(Func<object> loadTemplate)
        {
            mLoadTemplate = loadTemplate;
        }

        public object CreateContent()
        {
            return mLoadTemplate();
        }
    }
}
