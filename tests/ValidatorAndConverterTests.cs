// Tests of the property grid's validators and TypeConverters: localized names and back-conversion.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using EvnoTec.ZaldeLix.Customization;
using Xunit;

namespace ObbeVo.Tests
{
    public class ValidatorAndConverterTests
    {
        /// <summary>
        /// Skip carries a Description key whose text reads as "Ignore". Layer and Unlisted have
        /// none: Unlisted shows its own value name, and Layer is read back from "Layer Control" in
        /// the tests below.
        /// </summary>
        public enum Choice
        {
            [Description("IDS_Ignore")]
            Skip,
            Layer,
            Unlisted
        }

        /// <summary>
        /// Edited only supplies properties for PropertyContext to look up by name; no instance of
        /// it is ever created here.
        /// </summary>
        public class Edited
        {
            public Choice Choice { get; set; }
            public double Width { get; set; }
        }

        /// <summary>What the property grid passes: the edited property.</summary>
        private class PropertyContext : ITypeDescriptorContext
        {
            public PropertyContext(string property)
            {
                // The converters tested below take their target enum or number type from this
                // descriptor, as the tests with and without a context show.
                PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Edited))[property];
            }

            public PropertyDescriptor PropertyDescriptor { get; }
            /// <summary>
            /// The other members return null or do nothing, because the tests need only the
            /// descriptor.
            /// </summary>
            public IContainer Container => null;
            public object Instance => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }

        [Fact]
        public void ImageFileNameValidator_AcceptsEveryName()
        {
            // isValid is called through the interface with empty event args and still returns
            // true.
            Assert.True(((IValidator)new ImageFileNameValidator()).isValid(EventArgs.Empty));
        }

        [Fact]
        public void ToolbarControlTypes_ShowTheirResourceNames_AndConvertBack()
        {
            EnumDescConverter converter = new EnumDescConverterToolbarControlType();

            Assert.Equal("Layer Control", converter.ConvertTo(ControlType.Layer, typeof(string)));
            // Matching trims surrounding spaces and ignores case, so " layer control " reads back
            // as Layer.
            Assert.Equal(ControlType.Layer, converter.ConvertFrom(" layer control "));
            Assert.Equal(ControlType.Sheet, converter.ConvertFrom("Sheet"));
            // Text that matches no value throws an ArgumentException or one of its subclasses.
            Assert.ThrowsAny<ArgumentException>(() => converter.ConvertFrom("Nothing"));
        }

        [Fact]
        public void EnumNames_ComeFromTheDescriptionKey_OrTheValueName()
        {
            EnumDescConverter converter = new CommonEnumConverter<Choice>();

            // Skip shows the text of its Description key, and Unlisted has no key, so it shows its
            // value name.
            Assert.Equal("Ignore", converter.ConvertTo(Choice.Skip, typeof(string)));
            Assert.Equal("Unlisted", converter.ConvertTo(Choice.Unlisted, typeof(string)));
            // Reading ignores case, so "ignore" gives Skip. The numeric text "2" is taken as the
            // underlying value, which gives Unlisted, the third member.
            Assert.Equal(Choice.Skip, converter.ConvertFrom("ignore"));
            Assert.Equal(Choice.Unlisted, converter.ConvertFrom("2"));
        }

        [Fact]
        public void ConverterCreatedByTypeName_TakesTheEnumFromTheEditedProperty()
        {
            // This converter has no enum type of its own, so it finds Choice only through the
            // context's property.
            EnumDescConverter converter = new EnumDescConverter();
            PropertyContext context = new PropertyContext("Choice");

            Assert.Equal(Choice.Layer, converter.ConvertFrom(context, CultureInfo.CurrentCulture, "Layer Control"));
            // GetStandardValues lists Choice's three members in declaration order. A null context
            // reports no standard values, and converting without a context throws
            // NotSupportedException.
            Assert.Equal(new object[] { Choice.Skip, Choice.Layer, Choice.Unlisted }, converter.GetStandardValues(context).Cast<object>());
            Assert.False(converter.GetStandardValuesSupported(null));
            Assert.Throws<NotSupportedException>(() => converter.ConvertFrom("Layer Control"));
        }

        [Fact]
        public void Booleans_ShowYesAndNo_AndReadEitherForm()
        {
            LocalizedBooleanConverter converter = new LocalizedBooleanConverter();

            Assert.Equal("Yes", converter.ConvertTo(true, typeof(string)));
            Assert.Equal("No", converter.ConvertTo(false, typeof(string)));
            // Reading accepts the Yes/No text trimmed and in any case, and also True/False; any
            // other text throws.
            Assert.Equal(true, converter.ConvertFrom(" yes"));
            Assert.Equal(false, converter.ConvertFrom("False"));
            Assert.ThrowsAny<Exception>(() => converter.ConvertFrom("maybe"));
        }

        // Text that is no number is passed on, for the bag's own check to reject.
        [Fact]
        public void NumberErrorReflector_ConvertsToThePropertyType_OrPassesTheTextOn()
        {
            NumberErrorReflector converter = new NumberErrorReflector();
            PropertyContext width = new PropertyContext("Width");

            // With the Width context, the trimmed text " 2.5 " becomes the double 2.5. Text that
            // is no number comes back unchanged as a string.
            Assert.Equal(2.5, converter.ConvertFrom(width, CultureInfo.InvariantCulture, " 2.5 "));
            Assert.Equal("wide", converter.ConvertFrom(width, CultureInfo.InvariantCulture, "wide"));
            // Without a context, "7" still converts, and the result is the boxed int 7, because
            // the assertion compares it with an int.
            Assert.Equal(7, converter.ConvertFrom(null, CultureInfo.InvariantCulture, "7"));
        }

        [Fact]
        public void StringCollectionConverter_JoinsAndSplitsOnCommas()
        {
            StringCollectionConverter converter = new StringCollectionConverter();

            // Joining puts a comma and a space between items. Splitting trims each piece and drops
            // empty ones, so " a, ,b," gives two items and "" gives none.
            Assert.Equal("a, b", converter.ConvertTo(new[] { "a", "b" }, typeof(string)));
            Assert.Equal(new[] { "a", "b" }, (string[])converter.ConvertFrom(" a, ,b,"));
            Assert.Empty((string[])converter.ConvertFrom(""));
        }

        [Fact]
        public void DefaultGroupConverter_ConvertsNothing()
        {
            DefaultGroupConverter converter = new DefaultGroupConverter();

            // Neither direction is supported for strings.
            Assert.False(converter.CanConvertFrom(typeof(string)));
            Assert.False(converter.CanConvertTo(typeof(string)));
        }
    }
}
