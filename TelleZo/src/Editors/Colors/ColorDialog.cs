/*
 * A modal window around a Telerik colour selector with localized accept and cancel buttons;
 * callers can set SelectedColor before ShowDialog to preselect a colour and read it back after a
 * true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using TelleZo.Resources.idiomas;

namespace Editors.Colors
{
    /// <summary>A modal window to pick one colour (the company's document colours).</summary>
    public class ColorDialog : Window
    {
        private readonly RadColorSelector _colorSelector = new RadColorSelector { Margin = new Thickness(4) };

        public ColorDialog()
        {
            Title = idiomas.color;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Button btnAcceptar = new Button { Content = idiomas.aceptar, IsDefault = true, MinWidth = 80, Margin = new Thickness(4) };
            // Setting DialogResult to true closes the modal window; cancel needs no handler
            // because IsCancel closes it with a false result.
            btnAcceptar.Click += (sender, e) => DialogResult = true;
            Button btnCancelar = new Button { Content = idiomas.cancelar, IsCancel = true, MinWidth = 80, Margin = new Thickness(4) };

            StackPanel botons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            botons.Children.Add(btnAcceptar);
            botons.Children.Add(btnCancelar);

            DockPanel panel = new DockPanel();
            // The buttons are docked and added first, so the selector, added last, fills the
            // remaining space.
            DockPanel.SetDock(botons, Dock.Bottom);
            panel.Children.Add(botons);
            panel.Children.Add(_colorSelector);
            Content = panel;
        }

        public Color SelectedColor
        {
            // Passes straight through to the selector.
            get { return _colorSelector.SelectedColor; }
            set { _colorSelector.SelectedColor = value; }
        }
    }
}
