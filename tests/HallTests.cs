using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    public class HallTests : GameTest
    {
        [Fact]
        public void StartReachesHallWithLiveButtons()
        {
            App.Start();
            App.WaitForScene("Hall");
            Button star = GameObject.Find("UIHall/Scroll View/Viewport/Content/ButtonStar").GetComponent<Button>();
            Assert.NotNull(star);
            App.Click("UIHall/Scroll View/Viewport/Content/Button2048");
            App.WaitForScene("Game2048");
        }
    }
}
