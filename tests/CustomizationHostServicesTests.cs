// Tests of the services the editor hands to the customization library (CustomizationHostServices).
using System;
using System.IO;
using EvnoTec.ZaldeLix.Customization;
using EvnoTec.ZaldeLix.Runtime;
using Xunit;
using CoreApplication = EvnoTec.ZaldeLix.ApplicationServices.Core.Application;

namespace ObbeVo.Tests
{
    /// <summary>
    /// xUnit runs the classes of one named collection one at a time. These tests change the
    /// SUPPORTPATH system variable and write to the current profile, and other classes of the
    /// "static state" collection also read or set that shared state.
    /// </summary>
    [Collection("static state")]
    public class CustomizationHostServicesTests
    {
        private readonly CustomizationHostServices mServices = CustomizationHostServices.Instance();

        [Fact]
        public void DieselEvalString_KeepsTheLabelAfterATildeOrExclamationDot()
        {
            // Each macro ends its expression with a tilde or with "!.", followed by a label, and
            // only that label comes back. The third case shows that percent signs and a slash
            // after the tilde are kept as they are.
            Assert.Equal("Snap", mServices.GetDieselEvalString("$(if,$(getvar,SNAPMODE),~)Snap"));
            Assert.Equal("Grid", mServices.GetDieselEvalString("$(if,$(getvar,GRIDMODE),!.)Grid"));
            Assert.Equal("Not Snapped%A%1/1", mServices.GetDieselEvalString("$(if(or(eq,$(getvar,WORLD UPDATE),1),12)))~Not Snapped%A%1/1"));
        }

        [Fact]
        public void DieselEvalString_CutsTheFirstBracketedPartAfterTheStart()
        {
            // Worked cases: "getvar(periodicrevision)x" loses its bracketed part and gives
            // "getvarx". "(a)b" is unchanged because its bracket opens at the very start. In
            // "a)b(c)d" the stray closing bracket is kept and only "(c)" goes. Text without
            // brackets comes back as it is, and null gives null.
            Assert.Equal("getvarx", mServices.GetDieselEvalString("getvar(periodicrevision)x"));
            Assert.Equal("(a)b", mServices.GetDieselEvalString("(a)b"));
            Assert.Equal("a)bd", mServices.GetDieselEvalString("a)b(c)d"));
            Assert.Equal("Line", mServices.GetDieselEvalString("Line"));
            Assert.Null(mServices.GetDieselEvalString(null));
        }

        [Fact]
        public void FindFile_LooksInTheSupportPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ObbeVo.HostServicesTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "HostServicesPart.cuix");
            File.WriteAllText(file, "");
            object supportPath = CoreApplication.GetSystemVariable("SUPPORTPATH");
            // The first folder on the path does not exist, so the lookup must skip it and find the
            // file in the second folder. The full path comes back, while an unknown or empty name
            // gives null.
            CoreApplication.SetSystemVariable("SUPPORTPATH", Path.Combine(dir, "missing") + ";" + dir);
            try
            {
                Assert.Equal(file, mServices.FindFile("HostServicesPart.cuix"));
                Assert.Null(mServices.FindFile("HostServicesOther.cuix"));
                Assert.Null(mServices.FindFile(""));
            }
            finally
            {
                // The old path is restored in finally, so a failed assertion cannot leave the
                // changed path for the next test.
                CoreApplication.SetSystemVariable("SUPPORTPATH", supportPath);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ToolBarUseLargeImage_OnlyForYesInTheProfile()
        {
            IConfigurationSection toolbars = CoreApplication.UserConfigurationManager.OpenCurrentProfile().OpenSubsection("Toolbars");

            toolbars.WriteProperty("LargeButtons", "YES");
            Assert.True(mServices.ToolBarUseLargeImage());

            toolbars.WriteProperty("LargeButtons", "no");
            Assert.False(mServices.ToolBarUseLargeImage());
        }
    }
}
