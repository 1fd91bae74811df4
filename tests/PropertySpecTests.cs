// Tests of the property view's specs (PropertySpec, PropertySpecWithMemberName, the bag's spec list):
// text search, conversion, the converter chosen per kind, and validation.
using System;
using System.Collections;
using System.Collections.Specialized;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace ObbeVo.Tests
{
    public class PropertySpecTests
    {
        /// <summary>
        /// Rejects every edit. One spec below loads it by its assembly-qualified name.
        /// </summary>
        public class RejectingValidator : IValidator
        {
            public bool isValid(EventArgs e)
            {
                return false;
            }
        }

        private static PropertySpecWithMemberName Spec(string memberName, object value, PropertyConverters converter = PropertyConverters.None)
        {
            // The spec's type is the value's type, or string when the value is null. The member
            // name also serves as the display name.
            Type type = value?.GetType() ?? typeof(string);
            return new PropertySpecWithMemberName(memberName, memberName, type, "General", null, value, null, converter);
        }

        // Find and replace: the start of each hit in the value; hits do not overlap.
        [Fact]
        public void SearchFor_GivesTheStartOfEachHit()
        {
            PropertySpec spec = Spec("Command", "Line LINE lineline");

            // Worked case on "Line LINE lineline": with the flag true, case is ignored and hits
            // start at 0, 5, 10 and 14. With false, only the two lower-case hits at 10 and 14
            // count. In "aaa", the search for "aa" resumes after the hit at 0, so 1 is not
            // reported. Empty search text gives null.
            Assert.Equal(new ArrayList { 0, 5, 10, 14 }, spec.searchFor("line", true));
            Assert.Equal(new ArrayList { 10, 14 }, spec.searchFor("line", false));
            Assert.Equal(new ArrayList { 0 }, Spec("Name", "aaa").searchFor("aa", false));
            Assert.Null(spec.searchFor("", false));
        }

        [Fact]
        public void SearchFor_SearchesAValueThatIsNoStringInTheTextItsConverterGives()
        {
            StringCollection aliases = new StringCollection { "L", "LI" };

            // The collection's converter turns {"L", "LI"} into "L, LI", where "l" (case ignored)
            // starts at 0 and 3. An int with no converter has no text, so the search gives null.
            Assert.Equal(new ArrayList { 0, 3 }, Spec("Aliases", aliases, PropertyConverters.StringCollection).searchFor("l", true));
            Assert.Null(Spec("Width", 12).searchFor("12", false));
        }

        [Fact]
        public void Conversion_GoesThroughTheConverter_ButLeavesStringsAndNullAsTheyAre()
        {
            PropertySpec flag = Spec("Visible", true, PropertyConverters.Boolean);
            PropertySpec aliases = Spec("Aliases", new StringCollection(), PropertyConverters.StringCollection);

            // The boolean converter writes true as "Yes" and reads its own text back. A string
            // passed to ConvertToString comes back unchanged, and null passed to ConvertFromString
            // stays null.
            Assert.Equal("Yes", flag.ConvertToString(true));
            Assert.Equal(false, flag.ConvertFromString(flag.ConvertToString(false)));
            Assert.Equal("Yes", flag.ConvertToString("Yes"));
            Assert.Null(flag.ConvertFromString(null));
            // "L, LI" is split at the comma and the space is dropped, giving two strings.
            Assert.Equal(new[] { "L", "LI" }, aliases.ConvertFromString("L, LI"));
            // With no converter, ConvertToString gives null even for a plain value, while
            // ConvertFromString returns the text "3" unchanged rather than a number.
            Assert.Null(Spec("Width", 3).ConvertToString(3));
            Assert.Equal("3", Spec("Width", 3).ConvertFromString("3"));
        }

        /// <summary>
        /// Type.GetType with throwOnError true throws when a name does not resolve, so each kind
        /// must name a type that loads from here. PropertyConverters.None gives an empty name,
        /// which is checked as null.
        /// </summary>
        [Theory]
        [InlineData(PropertyConverters.StringCollection, typeof(StringCollectionConverter))]
        [InlineData(PropertyConverters.Group, typeof(DefaultGroupConverter))]
        [InlineData(PropertyConverters.ButtonStyle, typeof(EnumDescConverter))]
        [InlineData(PropertyConverters.ESWOrientLeftRight, typeof(EnumDescConverterESWOrientLeftRight))]
        [InlineData(PropertyConverters.ToolbarControlType, typeof(EnumDescConverterToolbarControlType))]
        [InlineData(PropertyConverters.KnownControlType, typeof(EnumDescConverterKnownControlType))]
        [InlineData(PropertyConverters.Boolean, typeof(LocalizedBooleanConverter))]
        [InlineData(PropertyConverters.NumberError, typeof(NumberErrorReflector))]
        [InlineData(PropertyConverters.CuiControl, typeof(ControlConverter))]
        [InlineData(PropertyConverters.Flyout, typeof(FlyoutStyleConverter))]
        [InlineData(PropertyConverters.FlyoutButtonStyle, typeof(ButtonStyleConverter))]
        [InlineData(PropertyConverters.Orientation, typeof(OrientationConverter))]
        [InlineData(PropertyConverters.Visibility, typeof(VisibilityConverter))]
        [InlineData(PropertyConverters.RibbonSeparatorStyle, typeof(RibbonSeparatorStyleConverter))]
        [InlineData(PropertyConverters.RibbonPanelResizeStyle, typeof(RibbonPanelResizeStyleConverter))]
        [InlineData(PropertyConverters.RibbonPanelOrient, typeof(RibbonPanelOrientConverter))]
        [InlineData(PropertyConverters.RibbonFoldPanelResizeStyle, typeof(CommonEnumConverter<RibbonFoldPanelResizeStyle>))]
        [InlineData(PropertyConverters.RibbonFoldPanelItemSize, typeof(CommonEnumConverter<RibbonFoldPanelItemSize>))]
        [InlineData(PropertyConverters.RibbotRowPanelResizeStyle, typeof(CommonEnumConverter<RibbonRowPanelResizeStyle>))]
        [InlineData(PropertyConverters.YesNoToggeState, typeof(YesNoIgnoreToggleConverter))]
        [InlineData(PropertyConverters.RibbonSplitButtonListStyle, typeof(RibbonSplitButtonListStyleConverter))]
        [InlineData(PropertyConverters.RibbonImageSize, typeof(RibbonImageSizeConverter))]
        [InlineData(PropertyConverters.RibbonSplitButtonBehavior, typeof(RibbonSplitButtonBehaviorConverter))]
        [InlineData(PropertyConverters.RibbonButtonStyle, typeof(RibbonButtonStyleConverter))]
        [InlineData(PropertyConverters.GalleryDisplayMode, typeof(GalleryDisplayModeConverter))]
        [InlineData(PropertyConverters.ContextualTabDisplayType, typeof(ContextualTabDisplayTypeConverter))]
        [InlineData(PropertyConverters.UpdateType, typeof(UpdateTypeConverter))]
        [InlineData(PropertyConverters.None, null)]
        public void EachConverterKind_NamesItsConverter(PropertyConverters kind, Type converter)
        {
            string name = Spec("Member", "", kind).ConverterTypeName;

            Assert.Equal(converter, name.Length == 0 ? null : Type.GetType(name, true));
        }

        [Fact]
        public void IsValid_IsFalseWhenTheValidatorRejects()
        {
            // The validator is named by its assembly-qualified name. When it rejects, isValid
            // returns false and also marks the event arguments invalid.
            PropertySpecWithMemberName spec = new PropertySpecWithMemberName("Width", "Width", typeof(int), "General", null, 1,
                null, PropertyConverters.None, typeof(RejectingValidator).AssemblyQualifiedName);
            PropertySpecEventArgs e = new PropertySpecEventArgs(spec, 2, null);

            Assert.False(spec.isValid(e));
            Assert.True(e.Invalid);
        }

        // The validators are named as the customization library names them, without assembly.
        [Fact]
        public void IsValid_KeepsAnEditMarkedInvalid_AndAnUnknownValidatorChecksNothing()
        {
            PropertySpecWithMemberName image = new PropertySpecWithMemberName("SmallImage", "Small image", typeof(string), "Images",
                null, "a.bmp", null, PropertyConverters.None, "EvnoTec.ZaldeLix.Customization.ImageFileNameValidator");
            PropertySpecWithMemberName unknown = new PropertySpecWithMemberName("Name", "Name", typeof(string), "General",
                null, "a", null, PropertyConverters.None, "EvnoTec.ZaldeLix.Customization.NoSuchValidator");

            Assert.IsType<ImageFileNameValidator>(image.Validator);
            // The image validator accepts "b.bmp", yet arguments already marked invalid stay
            // rejected. A validator name that loads no type leaves nothing to check, so even an
            // empty value passes.
            Assert.True(image.isValid(new PropertySpecEventArgs(image, "b.bmp", null)));
            Assert.False(image.isValid(new PropertySpecEventArgs(image, "b.bmp", null) { Invalid = true }));
            Assert.True(unknown.isValid(new PropertySpecEventArgs(unknown, "", null)));
        }

        [Fact]
        public void SpecList_FindsTheFirstSpecOfAMemberName_WithCaseCounting()
        {
            PropertyBag.PropertySpecCollection specs = new PropertyBag.PropertySpecCollection();
            // The first entry is a plain PropertySpec and the second differs only by case, so
            // neither matches "Name". The first match is at index 2, and GetProperty returns that
            // same spec, not the later one holding "c".
            specs.Add(new PropertySpec("Name", typeof(string)));
            specs.Add(Spec("name", "a"));
            PropertySpec first = Spec("Name", "b");
            specs.Add(first);
            specs.Add(Spec("Name", "c"));

            Assert.Equal(2, specs.IndexOfMemberName("Name"));
            Assert.Same(first, specs.GetProperty("Name"));
            Assert.Null(specs.GetProperty("Command"));
            // A missing name and a null name both give null rather than throwing.
            Assert.Null(specs.GetProperty(null));
        }
    }
}
