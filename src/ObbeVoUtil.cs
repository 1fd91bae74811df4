/*
 * Gathers WPF helpers shared by the customization windows: searches of the visual tree,
 * hit-testing inside an ItemsControl, a check that the mouse is within an element, and window
 * style edits through user32 GetWindowLong and SetWindowLong. It also wraps reading and writing
 * application system variables, swallowing any exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Application = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

namespace EvnoTec.ZaldeLix.Customization
{
    class ObbeVoUtil
    {
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        internal static extern int SetWindowLong(IntPtr hwnd, int index, int value);
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        internal static extern int GetWindowLong(IntPtr hwnd, int index);

        /// <summary>
        /// Searches depth-first in pre-order: each child is tested before its own descendants, and
        /// the first match is returned, or null.
        /// </summary>
        internal static childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (null != child && child is childItem)
                {
                    return (childItem)child;
                }
                childItem childOfChild = FindVisualChild<childItem>(child);
                if (null != childOfChild)
                {
                    return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Climbs one parent per call until it finds one of the requested type; any exception
        /// during the walk is swallowed and null is returned.
        /// </summary>
        internal static parentItem FindVisualParent<parentItem>(DependencyObject obj) where parentItem : DependencyObject
        {
            try
            {
                var v = VisualTreeHelper.GetParent(obj);
                if (null != v && v is parentItem)
                {
                    return (parentItem)v;
                }
                else
                {
                    parentItem parentItemOfChild = FindVisualParent<parentItem>(v);
                    if (null != parentItemOfChild)
                    {
                        return parentItemOfChild;
                    }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Hit-tests the point relative to itemsControl, then climbs the visual parents. A
        /// container gives its data item as T, an element that is itself a T is returned, and
        /// reaching itemsControl stops with null.
        /// </summary>
        internal static T GetElementFromPoint<T>(ItemsControl itemsControl, Point point) where T : class
        {
            UIElement element = itemsControl.InputHitTest(point) as UIElement;
            while (element != null)
            {
                if (element == itemsControl)
                    return null;
                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                if (!item.Equals(DependencyProperty.UnsetValue))
                    return item as T;
                if (element is T)
                    return element as T;
                element = (UIElement)VisualTreeHelper.GetParent(element);
            }
            return null;
        }

        internal static bool IsMouseInFrameworkElement(MouseEventArgs e, FrameworkElement frameworkElement)
        {
            if (null == e || null == frameworkElement)
            {
                return false;
            }
            Point relativePoint = e.GetPosition(frameworkElement);
            return IsMouseInFrameworkElement(relativePoint, frameworkElement);
        }
        /// <summary>
        /// Bounds are inclusive: for an element 100 wide, X values of 0 and 100 count as inside,
        /// while 100.5 does not.
        /// </summary>
        internal static bool IsMouseInFrameworkElement(Point relativePoint, FrameworkElement frameworkElement)
        {
            return (relativePoint.X >= 0 && relativePoint.Y >= 0 && relativePoint.X <= frameworkElement.ActualWidth && relativePoint.Y <= frameworkElement.ActualHeight);
        }

        /// <summary>
        /// Reads the 32-bit value at index -16, clears the bits in the mask and writes the value
        /// back, so the window's handle must already exist. HideMinimizeMaximizeButtons does the
        /// same with a wider mask.
        /// </summary>
        internal static void DisableMinimizeButton(Window window)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            var style = GetWindowLong(handle, -16);
            var result = SetWindowLong(handle, -16, (int)(style & ~0x00020000L));
        }

        public static void HideMinimizeMaximizeButtons(Window window)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            var style = GetWindowLong(handle, -16);
            var result = SetWindowLong(handle, -16, (int)(style & ~0x00030000L));
        }

        /// <summary>
        /// A nonzero value gives true. A missing variable, a failed conversion or any other
        /// exception leaves index at 0, so the result is false.
        /// </summary>
        internal static bool getSysVar(string name)
        {
            var index = 0;
            try
            {
                var v = Application.GetSystemVariable(name);
                index = Convert.ToInt32(v);
            }
            catch { }
            return (0 != index);
        }

        /// <summary>
        /// Failures are swallowed, so the caller gets no sign that the value was not set.
        /// </summary>
        internal static void setSysVar(string name, int value)
        {
            try
            {
                Application.SetSystemVariable(name, value);
            }
            catch { }
        }
    }
}
