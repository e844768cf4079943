namespace QuickTransferTests
{
    /// <summary>
    /// The start: the device creates App, opens the manifest's first page, and the app bar leads on.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartsOnMainPageAndSettingsOpensAndReturns()
        {
            Assert.NotNull(Phone.Device);
            Assert.StartsWith("page /MainPage.xaml", Phone.StartScreen.Substring(Phone.StartScreen.IndexOf("page /")));
            Assert.Contains("Tile tileImageShow", Phone.StartScreen);
            Assert.Contains("appbar menu \"settings\"", Phone.StartScreen);
            Phone.Go("/MainPage.xaml?Abort=true");
            Assert.Contains("page /Views/SettingPage.xaml", Phone.Do("tap settings", "screen"));
            Assert.Contains("page /MainPage.xaml", Phone.Do("back", "screen"));
        }
    }
}
