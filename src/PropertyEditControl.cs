/*
 * Base user control for property editors. It holds a title that subclasses set and a link to the
 * PropertyEditFrom form that contains it.
 */
using System.Windows.Controls;

namespace EvnoTec.ZaldeLix.Customization
{
    public class PropertyEditControl : UserControl
    {
        /// <summary>
        /// Assigned only through ParentForm.
        /// </summary>
        protected PropertyEditFrom mParentForm;
        protected string mFormTitle;

        public string FormTitle
        {
            get
            {
                return mFormTitle;
            }
        }


        /// <summary>
        /// Reference to the parent form that contains this control
        /// </summary>
        public PropertyEditFrom ParentForm
        {
            get { return mParentForm; }
            set { mParentForm = value; }
        }
    }
}
