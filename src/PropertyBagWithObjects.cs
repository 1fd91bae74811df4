/*
 * Exposes members of arbitrary objects to the property grid by reflection. Each property spec
 * carries a target object and a member name, and reads and writes go to the field or property of
 * that name. Writes pass through OnSetValue: the base bag's before-set validation runs first, and
 * a value a handler marks invalid is never written. Otherwise the member is written inside a
 * begin/end transaction, and the object is marked dirty only when the write succeeds. Replace-In
 * reuses the same get and set path, with a special case for alias collections.
 */
namespace EvnoTec.ZaldeLix.Customization
{
    #region Using directives

    using System;
    using System.Reflection;
    using System.Collections;
    #endregion

    public class PropertyBagWithObjects : PropertyBag
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PropertyBagWithObjects class
        /// </summary>
        public PropertyBagWithObjects(CustomizationSection dirtyMarkContainer)
            : base(dirtyMarkContainer)
        {

        }
        #endregion

        #region Variable
        /// <summary>
        /// IgnoreCase lets a spec's member name differ in case from the declared member, and
        /// NonPublic and Static let specs reach private and static members as well.
        /// </summary>
        private const BindingFlags MEMBER_ACCESS = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        #endregion

        #region Method

        /// <summary>
        /// A field wins over a property of the same name. Null comes back both for a missing member
        /// and for a member whose value is null.
        /// </summary>
        protected object getMemberValue(object obj, string memberName)
        {
            object objectValue = null;
            Type objType = obj.GetType();
            FieldInfo fieldInfo = objType.GetField(memberName, MEMBER_ACCESS);
            if (fieldInfo != null)
            {
                objectValue = fieldInfo.GetValue(obj);
            }
            else
            {
                PropertyInfo propInfo = objType.GetProperty(memberName, MEMBER_ACCESS);
                if (propInfo != null)
                {
                    objectValue = propInfo.GetValue(obj, null);
                }
            }
            return objectValue;
        }

        /// <summary>
        /// Returns false without touching anything when the property info or target is null. If the
        /// setter throws, the value read beforehand is written back so the object keeps its prior
        /// state. The exception is shown to the user except for SmallImage and LargeImage, which
        /// only report false.
        /// </summary>
        private bool setPropertyInfo(PropertyInfo propertyInfo, object obj, object newValue,string memberName)
        {
            bool isSet;
            if (propertyInfo != null && obj != null)
            {
                // First save current value in case something goes wrong
                object oldValue = propertyInfo.GetValue(obj);
                try
                {
                    propertyInfo.SetValue(obj, newValue, null);
                    isSet = true;
                }
                catch (Exception e)
                {
                    propertyInfo.SetValue(obj, oldValue, null);

                    if((memberName != "SmallImage") && (memberName != "LargeImage"))
                    MainWindow.ShowException(e.GetBaseException());
                    isSet = false;
                }
            }
            else
                return false;
            return isSet;

        }

        /// <summary>
        /// The finally block always ends the transaction, so begin and end stay paired even when a
        /// lookup or field write throws. Field writes have no catch, so their exceptions reach the
        /// caller. An unknown member name writes nothing and marks nothing dirty.
        /// </summary>
        private void setMemberValue(object obj, string memberName, object newValue)
        {
            beginTransaction(obj);
            try
            {
                bool isSet = false;
                Type objType = obj.GetType();
                // we'll find member fields (variables) or properties
                FieldInfo fieldInfo = objType.GetField(memberName, MEMBER_ACCESS);
                if (fieldInfo != null)
                {
                    fieldInfo.SetValue(obj, newValue);
                    isSet = true;
                }
                else
                {
                    PropertyInfo propInfo = objType.GetProperty(memberName, MEMBER_ACCESS);
                    if (propInfo != null)
                    {
                        isSet = setPropertyInfo(propInfo, obj, newValue,memberName);
                    }
                }
                if (isSet)
                {
                    markDirtyAndUpdate(obj);
                }
            }
            finally
            {
                endTransaction(obj);
            }
        }

        /// <summary>
        /// Both helpers assume every spec in this bag is a PropertySpecWithMemberNameAndObject; any
        /// other spec type fails the cast at the call sites.
        /// </summary>
        private void setPropertyValue2(PropertySpecWithMemberNameAndObject propertySpec, object value)
        {
            object obj = propertySpec.Obj;
            string memberName = propertySpec.MemberName;
            setMemberValue(obj, memberName, value);
        }

        private object getPropertyValue2(PropertySpecWithMemberNameAndObject propertySpec)
        {
            object obj = propertySpec.Obj;
            string memberName = propertySpec.MemberName;
            return getMemberValue(obj, memberName);
        }

        #endregion

        #region PropertySpec Methods
        protected override void OnGetValue(PropertySpecEventArgs e)
        {
            base.OnGetValue(e);

            // The reflected value replaces whatever the base handler put in e.Value; only a null
            // result lets the base internal-value path supply one.
            e.Value = getPropertyValue2((PropertySpecWithMemberNameAndObject)e.Property);
            if (e.Value == null)
                base.OnAfterGetInternalValue(e);
        }

        protected override void OnSetValue(PropertySpecEventArgs e)
        {
            // Before-set handlers, such as the validators the property control attaches, run
            // first; if any sets Invalid, the member is not written and no after-set handlers
            // fire.
            base.OnBeforeSetValue(e);
            if (e.Invalid)
                return;
            base.OnSetValue(e);
            setPropertyValue2((PropertySpecWithMemberNameAndObject)e.Property, e.Value);
            base.OnAfterSetValue(e);
            base.OnAfterSetInternalValue(e);
        }
        #endregion

        /// <summary>
        /// Ability to intercept "Replace In..." command. Should feel free to access item's property and set value directly, without 
        /// relying on the Replace In command logic. If this item has property values with custom data type, you should override the replaceIn2 method
        /// from the base class.
        /// </summary>
        public override bool replaceIn(string searchString, string replacementString, int iPropertySpec, int iOccurence, ArrayList positions, bool includeMenuMacro)
        {
            PropertySpecWithMemberNameAndObject propertySpec = (PropertySpecWithMemberNameAndObject)Properties[iPropertySpec];
            // Properties that isReferencedProperty reports are replaced only when includeMenuMacro
            // is true. The return value tells the caller whether this property took part.
            bool includeInReplacement = includeMenuMacro || !isReferencedProperty(propertySpec);
            if (includeInReplacement)
            {
                object oldValue = getPropertyValue2(propertySpec);
                object value = replaceIn2(oldValue, searchString, replacementString, iOccurence, positions, propertySpec);

                // An AliasCollection is refilled in place from the array replaceIn2 returned, so
                // the object keeps the same collection instance and no setter runs.
                if (oldValue is AliasCollection)
                {
                    AliasCollection ac = oldValue as AliasCollection;
                    Array array = value as Array;
                    if ((ac != null) && (array != null))
                    {
                        ac.Clear();
                        foreach (String alias in array)
                        {
                            ac.Add(alias);
                        }
                        return includeInReplacement;
                    }
                }
                else
                {
                    setPropertyValue2(propertySpec, value);
                }
            }

            return includeInReplacement;
        }
    }
}
