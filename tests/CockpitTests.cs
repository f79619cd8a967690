using UnityEngine;
using Xunit;

public class CockpitTests : Scene
{
	static coldstart ColdStart() => Add<coldstart>(c =>
	{
		foreach (var f in typeof(coldstart).GetFields())
		{
			if (f.FieldType == typeof(Material)) f.SetValue(c, new Material());
			else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Obj(f.Name, x: 60f));
		}
	});

	[Fact]
	public void ColdstartBatteryLightsThePanelEveryOtherStep()
	{
		var c = ColdStart();
		Frames(2);
		Turn(c.battery_rot, 10f);
		Frames(2);
		Assert.True(c.rectifier.activeSelf);
		Assert.False(c.batterygeo.activeSelf);
		Assert.Equal(new Vector4(0.8f, 0.6f, 0.6f, 1f), c.M7.GetVector("_EmissionColor"));
		Turn(c.battery_rot, 60f);
		Frames(2);
		Assert.False(c.rectifier.activeSelf);
		Assert.Equal(new Vector4(0f, 0f, 0f, 0f), c.M1.GetVector("_EmissionColor"));
	}

	[Fact]
	public void ColdstartIgnoresASwitchAtExactly45()
	{
		var c = ColdStart();
		Frames(2);
		c.rectifier.SetActive(false);
		Turn(c.battery_rot, 45f);
		Frames(4);
		Assert.False(c.rectifier.activeSelf);
	}
}
