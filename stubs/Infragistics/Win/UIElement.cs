// Stand-in for Infragistics.Win (NetAdvantage WinForms), written from LanroNia's callers:
// the element tree a control builds for what it draws (a grid's headers and cells, a tree's
// node texts), the creation and draw filters that may change it, and the element events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>A drawn part of a control: its rectangle, its parent and children, and the object it shows.</summary>
    public class UIElement : IDisposable
    {
        private readonly UIElementsCollection childElements = new UIElementsCollection();
        private readonly object context;
        private Control control;

        public UIElement(UIElement parent)
            : this(parent, null)
        {
        }

        public UIElement(UIElement parent, object context)
        {
            Parent = parent;
            this.context = context;
        }

        public UIElement Parent { get; private set; }

        public UIElementsCollection ChildElements
        {
            get { return childElements; }
        }

        public Rectangle Rect { get; set; }

        public virtual Rectangle RectInsideBorders
        {
            get
            {
                Rectangle r = Rect;
                r.Inflate(-1, -1);
                return r;
            }
        }

        /// <summary>The control the element is drawn on.</summary>
        public Control Control
        {
            get { return control ?? (Parent != null ? Parent.Control : null); }
            internal set { control = value; }
        }

        public event UIElementEventHandler ElementClick;

        /// <summary>The object the element or its nearest ancestor shows.</summary>
        public object GetContext()
        {
            for (UIElement e = this; e != null; e = e.Parent)
            {
                if (e.context != null) return e.context;
            }
            return null;
        }

        public object GetContext(Type type)
        {
            return GetContext(type, true);
        }

        /// <summary>The object of the given type that the element (or, if asked, an ancestor) shows.</summary>
        public object GetContext(Type type, bool checkParentElementContexts)
        {
            for (UIElement e = this; e != null; e = checkParentElementContexts ? e.Parent : null)
            {
                object found = e.ContextOf(type);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The object of the given type this element itself stands for.</summary>
        protected virtual object ContextOf(Type type)
        {
            return context != null && type.IsInstanceOfType(context) ? context : null;
        }

        public UIElement GetAncestor(Type type)
        {
            for (UIElement e = Parent; e != null; e = e.Parent)
            {
                if (type.IsInstanceOfType(e)) return e;
            }
            return null;
        }

        public UIElement GetDescendant(Type type)
        {
            foreach (UIElement child in childElements)
            {
                if (type.IsInstanceOfType(child)) return child;
                UIElement found = child.GetDescendant(type);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The deepest element under the point.</summary>
        public virtual UIElement ElementFromPoint(Point point)
        {
            if (!Rect.Contains(point)) return null;
            for (int i = childElements.Count - 1; i >= 0; i--)
            {
                UIElement found = childElements[i].ElementFromPoint(point);
                if (found != null) return found;
            }
            return this;
        }

        /// <summary>The selectable item (row, cell) the element or an ancestor shows.</summary>
        public ISelectableItem SelectableItem
        {
            get { return GetContext(typeof(ISelectableItem), true) as ISelectableItem; }
        }

        internal void OnElementClick(object sender)
        {
            if (ElementClick != null) ElementClick(sender, new UIElementEventArgs(this));
        }

        public void Dispose()
        {
            childElements.Clear();
        }
    }

    /// <summary>Something a user can select in a control (a grid's row or cell).</summary>
    public interface ISelectableItem
    {
        bool Selected { get; set; }
    }

    public class UIElementsCollection : List<UIElement>
    {
    }

    /// <summary>The text of an element.</summary>
    public class TextUIElement : UIElement
    {
        public TextUIElement(UIElement parent, string text)
            : base(parent)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    /// <summary>A check box drawn inside another element; clicking it flips its state.</summary>
    public class CheckBoxUIElement : UIElement
    {
        public CheckBoxUIElement(UIElement parent)
            : base(parent)
        {
            CheckState = CheckState.Unchecked;
        }

        public CheckState CheckState { get; set; }

        public Size CheckSize
        {
            get { return new Size(13, 13); }
        }

        /// <summary>Draws the box.</summary>
        internal void Draw(Graphics graphics)
        {
            System.Windows.Forms.VisualStyles.CheckBoxState state =
                CheckState == CheckState.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
                : CheckState == CheckState.Indeterminate ? System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal
                : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            CheckBoxRenderer.DrawCheckBox(graphics, Rect.Location, state);
        }

        /// <summary>Turns the box to the next state, as a click does.</summary>
        internal void Toggle()
        {
            CheckState = CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
        }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element)
        {
            Element = element;
        }

        public UIElement Element { get; private set; }
    }

    /// <summary>Lets a control's user add, change or remove the child elements the control creates.</summary>
    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);

        bool BeforeCreateChildElements(UIElement parent);
    }

    /// <summary>Lets a control's user draw elements in place of the control.</summary>
    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);

        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    [Flags]
    public enum DrawPhase
    {
        None = 0,
        BeforeDrawElement = 1,
        AfterDrawElement = 2,
        BeforeDrawBackColor = 4,
        AfterDrawBackColor = 8,
        BeforeDrawForeground = 16,
        AfterDrawForeground = 32
    }

    public struct UIElementDrawParams
    {
        public UIElementDrawParams(UIElement element, Graphics graphics)
            : this()
        {
            Element = element;
            Graphics = graphics;
        }

        public UIElement Element { get; private set; }

        public Graphics Graphics { get; private set; }
    }
}
