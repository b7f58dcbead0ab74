/*
 * Holds a named UI color palette. The property defaults are the dark palette, so Dark is just a
 * new Theme, while Light sets every property. Both accessors build a new instance on each read, so
 * editing one returned theme leaves later ones unchanged.
 */
using System.Drawing;

namespace ApiClient.Themes
{
    public sealed class Theme
    {
        public string Name { get; set; } = "Dark";
        public bool IsDark { get; set; } = true;

        public Color Background { get; set; } = Color.FromArgb(24, 24, 24);
        public Color Surface { get; set; } = Color.FromArgb(32, 32, 32);
        public Color Input { get; set; } = Color.FromArgb(40, 40, 40);
        public Color HeaderBack { get; set; } = Color.FromArgb(50, 50, 50);
        public Color Border { get; set; } = Color.FromArgb(64, 64, 64);
        public Color Hover { get; set; } = Color.FromArgb(58, 58, 58);

        public Color Text { get; set; } = Color.FromArgb(230, 230, 230);
        public Color MutedText { get; set; } = Color.FromArgb(150, 150, 150);

        public Color Accent { get; set; } = Color.FromArgb(0, 120, 212);
        public Color AccentText { get; set; } = Color.White;

        /// <summary>
        /// The default Theme is the dark palette.
        /// </summary>
        public static Theme Dark => new Theme();

        /// <summary>
        /// Accent and AccentText match the dark defaults, so only the neutral colors differ between
        /// the two themes.
        /// </summary>
        public static Theme Light => new Theme
        {
            Name = "Light",
            IsDark = false,
            Background = Color.White,
            Surface = Color.FromArgb(245, 245, 245),
            Input = Color.White,
            HeaderBack = Color.FromArgb(230, 230, 230),
            Border = Color.FromArgb(205, 205, 205),
            Hover = Color.FromArgb(225, 225, 225),
            Text = Color.FromArgb(30, 30, 30),
            MutedText = Color.FromArgb(110, 110, 110),
            Accent = Color.FromArgb(0, 120, 212),
            AccentText = Color.White
        };
    }
}
