using Xunit;

[Collection("World")]
public class SmokeTests
{
	[Fact]
	public void BootsTitle()
	{
		World.Load("title");
		Assert.Contains("scene: title", GameHost.Show());
	}
}
