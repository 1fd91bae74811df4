// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// Root of every element of a customization file, and of the file itself: knows its parent
    /// element and its section.
    /// </summary>
    [Serializable]
    public class ElementBase
    {
        private CustomizationElement mParent;
        private CustomizationSection mSection;

        /// <summary>The element that holds this one; the section is found through it.</summary>
        public CustomizationElement Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>The section this element belongs to, set on the menu group and inherited by its children.</summary>
        public CustomizationSection CustomizationSection
        {
            get { return mSection ?? mParent?.CustomizationSection; }
            set { mSection = value; }
        }

        /// <summary>Flags the element's section as modified.</summary>
        public virtual void SetIsModified()
        {
            CustomizationSection?.MarkModified();
        }
    }

    /// <summary>
    /// An element with a revision that raises Modified when its content changes.
    /// </summary>
    [Serializable]
    public class VersionableElement : ElementBase
    {
        [field: NonSerialized]
        public event EventHandler Modified;

        /// <summary>Marks a new revision of the element: its file is modified.</summary>
        public void SetRevision()
        {
            SetIsModified();
        }

        public void FireModifiedEvent()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A named element with an id that is unique in its file.
    /// </summary>
    [Serializable]
    public class CustomizationElement : VersionableElement
    {
        private static int sCounter;
        private string mElementID;
        private string mName;

        public CustomizationElement()
        {
        }

        public CustomizationElement(CustomizationElement parent)
        {
            Parent = parent;
            mElementID = NewElementID();
        }

        public virtual string ElementID
        {
            get { return mElementID; }
            set { mElementID = value; }
        }

        public virtual string Name
        {
            get { return mName; }
            set
            {
                if (mName == value)
                    return;
                mName = value;
                SetIsModified();
            }
        }

        /// <summary>Makes an id that no other element of this run has.</summary>
        public string NewElementID()
        {
            return "ID_" + GetType().Name + "_" + DateTime.Now.Ticks.ToString("x") + "_" + (++sCounter);
        }

        /// <summary>Fills the bag with this element's public properties.</summary>
        public virtual void FillPropertyBag(IPropertyBag bag)
        {
            PropertyBagFiller.Fill(this, bag);
        }

        public override string ToString()
        {
            return Name ?? ElementID ?? base.ToString();
        }
    }
}
