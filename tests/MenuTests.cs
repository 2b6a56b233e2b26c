using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void M4_village_button_opens_the_course_chooser()
	{
		Host.LoadScene("MainMenu");
		Run("pref string PlayerNickName Rider", "wait 0.1", "click BUTTON_LEVEL_1_VILLAGE");
		Assert.True(Active("chooseLevelWindow"));
		Assert.False(Active("BaseMenuWindow"));
		Assert.Equal("village", BBStaticVariable.levelToLoad);
	}
}
