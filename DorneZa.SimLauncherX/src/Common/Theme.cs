/*
 * Describes a UI theme by its enum type and display title, and derives the floating property pane
 * size from the type. Each constructor takes one of the two, maps it to the other, then calls
 * SetThemeProperties to pick the size for the resolved type.
 */
using DorneZa.Utilities;
using System.Windows;

namespace DorneZa.SimLauncherX.Common
{
    public class Theme
    {
        string title;
        Size propertyPaneFloatingSize;
        ThemeTypes themeType;

        public Size PropertyPaneFloatingSize
        {
            get { return propertyPaneFloatingSize; }
            set { propertyPaneFloatingSize = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public ThemeTypes ThemeType
        {
            get { return themeType; }
            set { themeType = value; }
        }

        /// <summary>
        /// The title comes from the enum value's description. A type other than Windows8 or
        /// ExpressionDark leaves the title null and the pane size at its default.
        /// </summary>
        public Theme(ThemeTypes themeType)
        {
            this.themeType = themeType;

            switch (themeType)
            {
                case ThemeTypes.Windows8:
                    title = ThemeTypes.Windows8.ToDescription();
                    break;
                case ThemeTypes.ExpressionDark:
                    title = ThemeTypes.ExpressionDark.ToDescription();
                    break;
            }
            SetThemeProperties();
        }

        /// <summary>
        /// Only the exact strings "Windows8" and "Expression_Dark" set a type; any other title
        /// leaves themeType at its default value.
        /// </summary>
        public Theme(string title)
        {
            this.title = title;

            switch (title)
            {
                case "Windows8":
                    themeType = ThemeTypes.Windows8;
                    break;
                case "Expression_Dark":
                    themeType = ThemeTypes.ExpressionDark;
                    break;
            }
            SetThemeProperties();
        }

        /// <summary>
        /// Must run after themeType is resolved, because it switches on that field; an unmatched
        /// type leaves the size unset.
        /// </summary>
        private void SetThemeProperties()
        {
            switch (themeType)
            {
                case ThemeTypes.Windows8:
                    SetWindow8ThemeProperties();
                    break;
                case ThemeTypes.ExpressionDark:
                    SetExpression_DarkThemeProperties();
                    break;
            }
        }

        private void SetWindow8ThemeProperties()
        {
            this.propertyPaneFloatingSize = new Size(435, 600);
        }

        private void SetExpression_DarkThemeProperties()
        {
            this.propertyPaneFloatingSize = new Size(445, 600);
        }
    }
}
