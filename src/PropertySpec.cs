namespace EvnoTec.ZaldeLix.Customization
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// 属性
  /// </summary>
  public class PropertySpec
  {
    /// <summary>
    /// Gets or sets the attributes.
    /// </summary>
    /// <value>The attributes.</value>
    public Attribute[] Attributes { get; set; }

    /// <summary>
    /// Gets or sets the category.
    /// </summary>
    /// <value>The category.</value>
    public string Category { get; set; }

    /// <summary>
    /// Gets or sets the name of the converter type.
    /// </summary>
    /// <value>The name of the converter type.</value>
    public string ConverterTypeName { get; set; }

    /// <summary>
    /// Gets or sets the default value.
    /// </summary>
    /// <value>The default value.</value>
    public object DefaultValue { get; set; }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>The description.</value>
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the name of the editor type.
    /// </summary>
    /// <value>The name of the editor type.</value>
    public string EditorTypeName { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the name of the type.
    /// </summary>
    /// <value>The name of the type.</value>
    public string TypeName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [read only].
    /// </summary>
    /// <value><c>true</c> if [read only]; otherwise, <c>false</c>.</value>
    public bool ReadOnly { get; set; }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    public PropertySpec(string name, string type)
      : this(name, type, null, null, null)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    public PropertySpec(string name, Type type)
      : this(name, type.AssemblyQualifiedName, null, null, null)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    public PropertySpec(string name, string type, string category)
      : this(name, type, category, null, null)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    public PropertySpec(string name, Type type, string category)
      : this(name, type.AssemblyQualifiedName, category, null, null)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    public PropertySpec(string name, string type, string category,
                         string description)
      : this(name, type, category, description, null)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    public PropertySpec(string name, string type, string category,
                         string description, object defaultValue)
    {
      // All the other base constructors lead here. Properties left out of a shorter overload end
      // up null, and ReadOnly ends up false.
      Name = name;
      TypeName = type;
      Category = category;
      Description = description;
      DefaultValue = defaultValue;
      // A null Attributes array means no extra attributes are given for the property.
      Attributes = null;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    public PropertySpec(string name, Type type, string category,
                         string description, object defaultValue)
      : this(name, type.AssemblyQualifiedName, category, description, defaultValue)
    {
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    public PropertySpec(string name, string type, string category,
                    string description, object defaultValue, string editor, PropertyConverters typeConverter)
      : this(name, type, category, description, defaultValue)
    {
      // EditorTypeName is kept as a plain string. InitExistingAliases compares it to the full
      // alias editor type name, so the exact spelling matters.
      EditorTypeName = editor;
      // Each converter choice is stored as an assembly-qualified type name, not as an instance.
      // ConvertToString and ConvertFromString resolve that name and create a new converter on
      // every call. Any enum value without a case here gets an empty name, which turns conversion
      // off.
      switch (typeConverter)
      {
        case PropertyConverters.StringCollection:
          ConverterTypeName = typeof(StringCollectionConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.Group:
          ConverterTypeName = typeof(DefaultGroupConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.ButtonStyle:
          ConverterTypeName = typeof(EnumDescConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.ESWOrientLeftRight:
          ConverterTypeName = typeof(EnumDescConverterESWOrientLeftRight).AssemblyQualifiedName;
          break;
        case PropertyConverters.ToolbarControlType:
          ConverterTypeName = typeof(EnumDescConverterToolbarControlType).AssemblyQualifiedName;
          break;
        case PropertyConverters.KnownControlType:
          ConverterTypeName = typeof(EnumDescConverterKnownControlType).AssemblyQualifiedName;
          break;
        case PropertyConverters.Boolean:
          ConverterTypeName = typeof(LocalizedBooleanConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.NumberError:
          ConverterTypeName = typeof(NumberErrorReflector).AssemblyQualifiedName;
          break;
        case PropertyConverters.CuiControl:
          ConverterTypeName = typeof(ControlConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.Flyout:
          ConverterTypeName = typeof(FlyoutStyleConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.FlyoutButtonStyle:
          ConverterTypeName = typeof(ButtonStyleConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.Orientation:
          ConverterTypeName = typeof(OrientationConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.Visibility:
          ConverterTypeName = typeof(VisibilityConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonSeparatorStyle:
          ConverterTypeName = typeof(RibbonSeparatorStyleConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonPanelResizeStyle:
          ConverterTypeName = typeof(RibbonPanelResizeStyleConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonPanelOrient:
          ConverterTypeName = typeof(RibbonPanelOrientConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonFoldPanelResizeStyle:
          ConverterTypeName = typeof(CommonEnumConverter<RibbonFoldPanelResizeStyle>).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonFoldPanelItemSize:
          ConverterTypeName = typeof(CommonEnumConverter<RibbonFoldPanelItemSize>).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbotRowPanelResizeStyle:
          ConverterTypeName = typeof(CommonEnumConverter<RibbonRowPanelResizeStyle>).AssemblyQualifiedName;
          break;
        case PropertyConverters.YesNoToggeState:
          ConverterTypeName = typeof(YesNoIgnoreToggleConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonSplitButtonListStyle:
          ConverterTypeName = typeof(RibbonSplitButtonListStyleConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonImageSize:
          ConverterTypeName = typeof(RibbonImageSizeConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonSplitButtonBehavior:
          ConverterTypeName = typeof(RibbonSplitButtonBehaviorConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.RibbonButtonStyle:
          ConverterTypeName = typeof(RibbonButtonStyleConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.GalleryDisplayMode:
          ConverterTypeName = typeof(GalleryDisplayModeConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.ContextualTabDisplayType:
          ConverterTypeName = typeof(ContextualTabDisplayTypeConverter).AssemblyQualifiedName;
          break;
        case PropertyConverters.UpdateType:
          ConverterTypeName = typeof(UpdateTypeConverter).AssemblyQualifiedName;
          break;
        default:
          // An empty name, not null, marks "no converter". Code that tests only for null, such as
          // searchFor, still goes on to call ConvertToString, which then returns null for any
          // value that is not a string.
          ConverterTypeName = "";
          break;
      }
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpec" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    public PropertySpec(string name, Type type, string category,
                     string description, object defaultValue, string editor,
                     PropertyConverters typeConverter)
      : this(name, type.AssemblyQualifiedName, category, description, defaultValue, editor, typeConverter)
    {
    }


    /// <summary>
    /// Converts to string.
    /// </summary>
    /// <param name="o">The object.</param>
    /// <returns>System.String.</returns>
    public string ConvertToString(object o)
    {
      // A string value is returned unchanged and never goes through the converter. Without a
      // converter, any value that is not a string comes back as null, not as its ToString text.
      string s = o as string;
      if (s == null && ConverterTypeName != null && ConverterTypeName != "")
      {
        // The converter is built from its name with a parameterless constructor on each call. A
        // type that cannot be resolved or built makes this call throw.
        TypeConverter tc = (TypeConverter)Activator.CreateInstance(Type.GetType(ConverterTypeName));
        s = tc.ConvertToString(o);
      }
      return s;
    }


    /// <summary>
    /// Converts from string.
    /// </summary>
    /// <param name="valueString">The value string.</param>
    /// <returns>System.Object.</returns>
    public object ConvertFromString(string valueString)
    {
      // With no converter, or with a null input, the string itself is returned untouched.
      object o = valueString;
      if (valueString != null && ConverterTypeName != null && ConverterTypeName != "")
      {
        TypeConverter tc = (TypeConverter)Activator.CreateInstance(Type.GetType(ConverterTypeName));
        o = tc.ConvertFromString(valueString);
      }
      return o;
    }


    /// <summary>
    /// Searches for.
    /// </summary>
    /// <param name="searchString">The search string.</param>
    /// <param name="ignoreCase">if set to <c>true</c> [ignore case].</param>
    /// <returns>ArrayList.</returns>
    public ArrayList searchFor(string searchString, bool ignoreCase)
    {
      // This stays null unless something matches, so callers get null for "no hits" rather than an
      // empty list.
      ArrayList indicies = null;
      // Only the default value is searched, not a current value. A value that is not a string is
      // first turned into text with ConvertToString.
      string val = (DefaultValue is string ? (string)DefaultValue : null);
      if (val == null && ConverterTypeName != null)
      {
        val = ConvertToString(DefaultValue);
      }
      if (val != null)
      {
        if (ignoreCase)
        {
          // Only the value is lowercased here. For a case-insensitive match, the search term has
          // to be passed in lowercase already.
          val = val.ToLower();
        }
        int startIndex = 0;
        int termLength = searchString.Length;
        // An empty search term ends the loop at once and the method returns null. The checks on
        // startIndex stop the loop once IndexOf finds nothing or the end of the value is passed.
        while (termLength > 0 && startIndex > -1 && startIndex < val.Length)
        {
          // IndexOf(string, int) here compares with the current culture, not ordinally.
          startIndex = val.IndexOf(searchString, startIndex);
          if (startIndex > -1)
          {
            if (indicies == null)
            {
              indicies = new ArrayList();
            }
            indicies.Add(startIndex);
            // The search moves past the whole match, so matches never overlap. For example, "abab"
            // searched for "ab" gives 0 and 2, and "aaa" searched for "aa" gives only 0.
            startIndex = startIndex + termLength;
          }
        }
      }
      return indicies;
    }


    /// <summary>
    /// Determines whether this instance is valid.
    /// </summary>
    /// <param name="e">The e.</param>
    /// <returns><c>true</c> if the specified e is valid; otherwise, <c>false</c>.</returns>
    public virtual bool isValid(PropertySpecEventArgs e)
    {
      // by default, you can edit.
      return true;
    }
  };

  /// <summary>
  /// 属性成员规格
  /// </summary>
  public class PropertySpecWithMemberName : PropertySpec
  {
    /// <summary>
    /// Gets or sets the name of the member.
    /// </summary>
    /// <value>The name of the member.</value>
    public string MemberName { get; set; }

    /// <summary>
    /// Gets or sets the validator.
    /// </summary>
    /// <value>The validator.</value>
    public IValidator Validator { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberName" /> class.
    /// </summary>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    public PropertySpecWithMemberName(string memberName, string name, Type type,
                               string category, string description, object defaultValue)
      : base(name, type, category, description, defaultValue)
    {
      MemberName = memberName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberName" /> class.
    /// </summary>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="readOnly">if set to <c>true</c> [read only].</param>
    public PropertySpecWithMemberName(string memberName, string name, Type type,
                               string category, string description, object defaultValue, bool readOnly)
      : base(name, type, category, description, defaultValue)
    {
      MemberName = memberName;
      // ReadOnly is set after the base constructor, which always leaves it false.
      ReadOnly = readOnly;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberName" /> class.
    /// </summary>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    public PropertySpecWithMemberName(string memberName, string name, Type type, string category,
        string description, object defaultValue, string editor, PropertyConverters typeConverter)
      : base(name, type, category, description, defaultValue, editor, typeConverter)
    {
      MemberName = memberName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberName" /> class.
    /// </summary>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    /// <param name="validator">The validator.</param>
    public PropertySpecWithMemberName(string memberName, string name, Type type, string category,
        string description, object defaultValue, string editor, PropertyConverters typeConverter, string validator)
      : base(name, type, category, description, defaultValue, editor, typeConverter)
    {
      MemberName = memberName;
      // The validator is named by type, and each spec gets its own instance. If the name does not
      // resolve, or the type has no public parameterless constructor, or it does not implement
      // IValidator, Validator stays null and every edit passes on e.Invalid alone.
      Type t = Type.GetType(validator);
      if (t != null)
      {
        var i = t.GetConstructor(Type.EmptyTypes);
        if (i != null)
        {
          // The constructor is called with no arguments. The as cast turns any type that is not an
          // IValidator into null and does not throw.
          Validator = i.Invoke(new object[0]) as IValidator;
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberName" /> class.
    /// </summary>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    /// <param name="readOnly">if set to <c>true</c> [read only].</param>
    public PropertySpecWithMemberName(string memberName, string name, Type type, string category,
        string description, object defaultValue, string editor, PropertyConverters typeConverter, bool readOnly)
      : base(name, type, category, description, defaultValue, editor, typeConverter)
    {
      MemberName = memberName;
      ReadOnly = readOnly;
    }

    /// <summary>
    /// Determines whether this instance is valid.
    /// </summary>
    /// <param name="e">The <see cref="PropertySpecEventArgs"/> instance containing the event data.</param>
    /// <returns><c>true</c> if the specified e is valid; otherwise, <c>false</c>.</returns>
    public override bool isValid(PropertySpecEventArgs e)
    {
      // The event args may already be marked invalid by the caller. The validator can only set
      // Invalid to true and never clears it, so a value stays rejected once any check fails.
      if (Validator != null)
      {
        if (!Validator.isValid(e))
        {
          e.Invalid = true;
        }
      }
      // The result always mirrors e.Invalid. With no validator, this just reports what the caller
      // set.
      return !e.Invalid;
    }
  }

  /// <summary>
  /// 属性成员名称0和对象
  /// </summary>
  public class PropertySpecWithMemberNameAndObject : PropertySpecWithMemberName
  {
    /// <summary>
    /// Gets the obj.
    /// </summary>
    /// <value>The obj.</value>
    public object Obj { get; private set; }

    /// <summary>
    /// Initializes the existing aliases.
    /// </summary>
    private void InitExistingAliases()
    {
      // The alias editor's ExistingAliases is shared through the control class, not held per spec.
      // For the alias editor it is cleared first, so aliases from an earlier object do not carry
      // over when Obj is none of the types below.
      if (EditorTypeName != null && EditorTypeName == "EvnoTec.ZaldeLix.Customization.AliasEditor")
      {
        AliasEditControl.ExistingAliases = null;
      }

      // Only one branch applies, chosen in this order. The list comes from the sibling collection
      // of the object's parent, so the editor can compare a new alias against the others at the
      // same level. Obj must already be set, and its Parent must not be null.
      PopMenu mnu = Obj as PopMenu;
      ToolPanel tp = Obj as ToolPanel;
      Toolbar tb = Obj as Toolbar;
      Panel panel = Obj as Panel;
      if (mnu != null)
        AliasEditControl.ExistingAliases = mnu.Parent.PopMenus.AllAliases;
      else if (tp != null)
        AliasEditControl.ExistingAliases = tp.Parent.ToolPanels.AllAliases;
      else if (tb != null)
        AliasEditControl.ExistingAliases = tb.Parent.Toolbars.AllAliases;
      else if (panel != null)
        AliasEditControl.ExistingAliases = panel.Parent.Panels.AllAliases;
    }

    /// <summary>
    /// Initializes the name of the macro.
    /// </summary>
    private void InitMacroName()
    {
      // TagsEditControl.MacroName is also shared state. It is never cleared here, so a separator
      // or an object of any other type leaves the name from the previous spec in place.
      Macro macro = Obj as Macro;
      MenuMacro mmacro = Obj as MenuMacro;
      PopMenuItem pmi = Obj as PopMenuItem;
      ToolbarButton tb = Obj as ToolbarButton;
      MenuAccelerator macc = Obj as MenuAccelerator;
      if (macro != null)
        TagsEditControl.MacroName = macro.Name;
      else if (mmacro != null)
        TagsEditControl.MacroName = mmacro.macro.Name;
      else if (pmi != null)
      {
        // Separators are skipped, so MenuMacroReference is only read on items that are not
        // separators.
        if (!pmi.IsSeparator) TagsEditControl.MacroName = pmi.MenuMacroReference.macro.Name;
      }
      else if (tb != null)
      {
        if (!tb.IsSeparator) TagsEditControl.MacroName = tb.MenuMacroReference.macro.Name;
      }
      else if (macc != null) TagsEditControl.MacroName = ((CustomizationReference)macc).MenuMacroReference.macro.Name;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberNameAndObject" /> class.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    public PropertySpecWithMemberNameAndObject(object obj, string memberName, string name, Type type,
                               string category, string description, object defaultValue)
      : base(memberName, name, type, category, description, defaultValue)
    {
      // Obj has to be assigned before InitExistingAliases and InitMacroName run, because both read
      // it. Building a spec therefore changes the shared editor state as a side effect.
      Obj = obj;
      InitExistingAliases();
      InitMacroName();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberNameAndObject" /> class.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="readOnly">if set to <c>true</c> [read only].</param>
    public PropertySpecWithMemberNameAndObject(object obj, string memberName, string name, Type type,
                               string category, string description, object defaultValue, bool readOnly)
      : base(memberName, name, type, category, description, defaultValue)
    {
      Obj = obj;
      ReadOnly = readOnly;
      InitExistingAliases();
      InitMacroName();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberNameAndObject" /> class.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    public PropertySpecWithMemberNameAndObject(object obj, string memberName, string name, Type type, string category,
        string description, object defaultValue, string editor, PropertyConverters typeConverter)
      : base(memberName, name, type, category, description, defaultValue, editor, typeConverter)
    {
      Obj = obj;
      InitExistingAliases();
      InitMacroName();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberNameAndObject" /> class.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    /// <param name="readOnly">if set to <c>true</c> [read only].</param>
    public PropertySpecWithMemberNameAndObject(object obj, string memberName, string name, Type type, string category,
        string description, object defaultValue, string editor, PropertyConverters typeConverter, bool readOnly)
      : base(memberName, name, type, category, description, defaultValue, editor, typeConverter)
    {
      Obj = obj;
      ReadOnly = readOnly;
      InitExistingAliases();
      InitMacroName();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberNameAndObject" /> class.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    /// <param name="validator">The validator.</param>
    public PropertySpecWithMemberNameAndObject(object obj, string memberName, string name, Type type, string category,
        string description, object defaultValue, string editor, PropertyConverters typeConverter, string validator)
      : base(memberName, name, type, category, description, defaultValue, editor, typeConverter, validator)
    {
      Obj = obj;
      InitExistingAliases();
      InitMacroName();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertySpecWithMemberNameAndObject" /> class.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="memberName">Name of the member.</param>
    /// <param name="name">The name.</param>
    /// <param name="type">The type.</param>
    /// <param name="category">The category.</param>
    /// <param name="description">The description.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="editor">The editor.</param>
    /// <param name="typeConverter">The type converter.</param>
    /// <param name="validator">The validator.</param>
    /// <param name="readOnly">if set to <c>true</c> [read only].</param>
    public PropertySpecWithMemberNameAndObject(object obj, string memberName, string name, Type type, string category,
        string description, object defaultValue, string editor, PropertyConverters typeConverter,
        string validator, bool readOnly)
      : base(memberName, name, type, category, description, defaultValue, editor, typeConverter, validator)
    {
      // Here ReadOnly is set before Obj, unlike the other constructors. Neither Init method reads
      // ReadOnly, so this order has no effect.
      ReadOnly = readOnly;
      Obj = obj;
      InitExistingAliases();
      InitMacroName();
    }
  };
}
