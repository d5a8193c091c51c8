using UnityEngine;
using Xunit;

namespace ILGame.Tests
{
    public class WebviewTests : GameTest
    {
        [Fact]
        public void LoadUrlAfterStartLoadsThePageAndShowsThePanel()
        {
            Start(RuntimePlatform.WindowsEditor);
            Frame();
            Assert.False(Panel().activeSelf);

            WebviewMgr.Ins.WebviewLoadUrl("https://example.org/a");
            Frame();

            Assert.True(Panel().activeSelf);
            Assert.True(WebviewMgr.Ins.WebviewCanGoBack());
        }
    }
}
