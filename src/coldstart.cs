/*
 * Drives a chain of toggle controls, each revealing the next when turned. On every second physics
 * step, FixedUpdate reads the local x angle of each _rot transform. A reading below 45 calls that
 * stage's _over45 and one above 45 calls its _under45; exactly 45 calls neither. Each pair acts
 * only when its _is45 flag changes, hiding or showing the stage's geo object and activating or
 * deactivating the next stage. The order is battery, rectifier, generator, buttons1 to buttons6,
 * oilpump, apu, engine and enginesw, and the battery stage also switches the warning audio base
 * and the glow of M1 to M7.
 */
using UnityEngine;

public class coldstart : MonoBehaviour
{
	/// <summary>
	/// Seven materials whose _EmissionColor stays black until the battery stage fires, then glows a
	/// pale red (0.8, 0.6, 0.6).
	/// </summary>
	public Material M1;

	public Material M2;

	public Material M3;

	public Material M4;

	public Material M5;

	public Material M6;

	public Material M7;

	/// <summary>
	/// warnaudio is switched by the oil pump stage and warnaudiobase by the battery stage, so they
	/// turn on at opposite ends of the chain.
	/// </summary>
	public GameObject warnaudio;

	public GameObject warnaudiobase;

	public GameObject battery;

	public GameObject rectifier;

	public GameObject generator;

	public GameObject buttons1;

	public GameObject buttons2;

	public GameObject buttons3;

	public GameObject buttons4;

	public GameObject buttons5;

	public GameObject buttons6;

	public GameObject oilpump;

	public GameObject apu;

	public GameObject engine;

	public GameObject enginesw;

	/// <summary>
	/// Each geo object is shown while its own control sits above 45 and hidden once that control
	/// drops below 45.
	/// </summary>
	public GameObject batterygeo;

	public GameObject rectifiergeo;

	public GameObject generatorgeo;

	public GameObject buttons1geo;

	public GameObject buttons2geo;

	public GameObject buttons3geo;

	public GameObject buttons4geo;

	public GameObject buttons5geo;

	public GameObject buttons6geo;

	public GameObject oilpumpgeo;

	public GameObject apugeo;

	public GameObject enginegeo;

	public GameObject engineswgeo;

	/// <summary>
	/// Transforms whose local x angle is read for each stage. Unity reports that angle in 0..360,
	/// so a small backward tilt of -10 reads as 350 and counts as above 45.
	/// </summary>
	public GameObject battery_rot;

	public GameObject rectifier_rot;

	public GameObject generator_rot;

	public GameObject buttons1_rot;

	public GameObject buttons2_rot;

	public GameObject buttons3_rot;

	public GameObject buttons4_rot;

	public GameObject buttons5_rot;

	public GameObject buttons6_rot;

	public GameObject oilpump_rot;

	public GameObject apu_rot;

	public GameObject engine_rot;

	/// <summary>
	/// Edge flags: true after an above-45 reading and false after a below-45 one. All start false,
	/// so a first reading above 45 runs the _under45 body, while a first reading below 45 changes
	/// nothing.
	/// </summary>
	private bool battery_is45 = false;

	private bool rectifier_is45 = false;

	private bool generator_is45 = false;

	private bool buttons1_is45 = false;

	private bool buttons2_is45 = false;

	private bool buttons3_is45 = false;

	private bool buttons4_is45 = false;

	private bool buttons5_is45 = false;

	private bool buttons6_is45 = false;

	private bool oilpump_is45 = false;

	private bool apu_is45 = false;

	private bool engine_is45 = false;

	/// <summary>
	/// Toggled on each physics step so the stage checks run on every second one.
	/// </summary>
	private bool nextframe = false;

	/// <summary>
	/// Starts every material dark, the same state that battery_under45 sets.
	/// </summary>
	private void Start()
	{
		this.M1.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
		this.M2.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
		this.M3.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
		this.M4.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
		this.M5.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
		this.M6.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
		this.M7.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
	}

	/// <summary>
	/// Fires only on the step the battery control drops below 45 after being above it: hides
	/// batterygeo, activates rectifier and the warning audio base, and lights all seven materials.
	/// </summary>
	private void battery_over45()
	{
		if (this.battery_is45)
		{
			this.batterygeo.SetActive(false);
			this.rectifier.SetActive(true);
			this.warnaudiobase.SetActive(true);
			this.M1.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
			this.M2.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
			this.M3.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
			this.M4.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
			this.M5.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
			this.M6.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
			this.M7.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
		}
		this.battery_is45 = false;
	}

	/// <summary>
	/// Reverse of battery_over45, run when the angle passes above 45: deactivates rectifier and the
	/// warning base, shows batterygeo and darkens the materials. Deactivating rectifier leaves
	/// rectifier_is45 as it was.
	/// </summary>
	private void battery_under45()
	{
		if (!this.battery_is45)
		{
			this.rectifier.SetActive(false);
			this.batterygeo.SetActive(true);
			this.warnaudiobase.SetActive(false);
			this.M1.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
			this.M2.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
			this.M3.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
			this.M4.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
			this.M5.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
			this.M6.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
			this.M7.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
		}
		this.battery_is45 = true;
	}

	/// <summary>
	/// Each later pair follows the same pattern, with the next stage as the object it activates;
	/// here rectifier reveals generator.
	/// </summary>
	private void rectifier_over45()
	{
		if (this.rectifier_is45)
		{
			this.rectifiergeo.SetActive(false);
			this.generator.SetActive(true);
		}
		this.rectifier_is45 = false;
	}

	private void rectifier_under45()
	{
		if (!this.rectifier_is45)
		{
			this.generator.SetActive(false);
			this.rectifiergeo.SetActive(true);
		}
		this.rectifier_is45 = true;
	}

	private void generator_over45()
	{
		if (this.generator_is45)
		{
			this.generatorgeo.SetActive(false);
			this.buttons1.SetActive(true);
		}
		this.generator_is45 = false;
	}

	private void generator_under45()
	{
		if (!this.generator_is45)
		{
			this.buttons1.SetActive(false);
			this.generatorgeo.SetActive(true);
		}
		this.generator_is45 = true;
	}

	/// <summary>
	/// buttons1 through buttons6 each pass the chain along one step, with buttons6 revealing
	/// oilpump.
	/// </summary>
	private void buttons1_over45()
	{
		if (this.buttons1_is45)
		{
			this.buttons1geo.SetActive(false);
			this.buttons2.SetActive(true);
		}
		this.buttons1_is45 = false;
	}

	private void buttons1_under45()
	{
		if (!this.buttons1_is45)
		{
			this.buttons2.SetActive(false);
			this.buttons1geo.SetActive(true);
		}
		this.buttons1_is45 = true;
	}

	private void buttons2_over45()
	{
		if (this.buttons2_is45)
		{
			this.buttons2geo.SetActive(false);
			this.buttons3.SetActive(true);
		}
		this.buttons2_is45 = false;
	}

	private void buttons2_under45()
	{
		if (!this.buttons2_is45)
		{
			this.buttons3.SetActive(false);
			this.buttons2geo.SetActive(true);
		}
		this.buttons2_is45 = true;
	}

	private void buttons3_over45()
	{
		if (this.buttons3_is45)
		{
			this.buttons3geo.SetActive(false);
			this.buttons4.SetActive(true);
		}
		this.buttons3_is45 = false;
	}

	private void buttons3_under45()
	{
		if (!this.buttons3_is45)
		{
			this.buttons4.SetActive(false);
			this.buttons3geo.SetActive(true);
		}
		this.buttons3_is45 = true;
	}

	private void buttons4_over45()
	{
		if (this.buttons4_is45)
		{
			this.buttons4geo.SetActive(false);
			this.buttons5.SetActive(true);
		}
		this.buttons4_is45 = false;
	}

	private void buttons4_under45()
	{
		if (!this.buttons4_is45)
		{
			this.buttons5.SetActive(false);
			this.buttons4geo.SetActive(true);
		}
		this.buttons4_is45 = true;
	}

	private void buttons5_over45()
	{
		if (this.buttons5_is45)
		{
			this.buttons5geo.SetActive(false);
			this.buttons6.SetActive(true);
		}
		this.buttons5_is45 = false;
	}

	private void buttons5_under45()
	{
		if (!this.buttons5_is45)
		{
			this.buttons6.SetActive(false);
			this.buttons5geo.SetActive(true);
		}
		this.buttons5_is45 = true;
	}

	private void buttons6_over45()
	{
		if (this.buttons6_is45)
		{
			this.buttons6geo.SetActive(false);
			this.oilpump.SetActive(true);
		}
		this.buttons6_is45 = false;
	}

	private void buttons6_under45()
	{
		if (!this.buttons6_is45)
		{
			this.oilpump.SetActive(false);
			this.buttons6geo.SetActive(true);
		}
		this.buttons6_is45 = true;
	}

	/// <summary>
	/// Turning the oil pump below 45 reveals apu and silences warnaudio; going back above 45
	/// reverses both, so the warning sounds again.
	/// </summary>
	private void oilpump_over45()
	{
		if (this.oilpump_is45)
		{
			this.oilpumpgeo.SetActive(false);
			this.apu.SetActive(true);
			this.warnaudio.SetActive(false);
		}
		this.oilpump_is45 = false;
	}

	private void oilpump_under45()
	{
		if (!this.oilpump_is45)
		{
			this.apu.SetActive(false);
			this.oilpumpgeo.SetActive(true);
			this.warnaudio.SetActive(true);
		}
		this.oilpump_is45 = true;
	}

	/// <summary>
	/// apu below 45 reveals engine, and above 45 hides it again.
	/// </summary>
	private void apu_over45()
	{
		if (this.apu_is45)
		{
			this.apugeo.SetActive(false);
			this.engine.SetActive(true);
		}
		this.apu_is45 = false;
	}

	private void apu_under45()
	{
		if (!this.apu_is45)
		{
			this.engine.SetActive(false);
			this.apugeo.SetActive(true);
		}
		this.apu_is45 = true;
	}

	/// <summary>
	/// Last stage: activates enginesw, which has no pair of its own here.
	/// </summary>
	private void engine_over45()
	{
		if (this.engine_is45)
		{
			this.enginegeo.SetActive(false);
			this.enginesw.SetActive(true);
		}
		this.engine_is45 = false;
	}

	private void engine_under45()
	{
		if (!this.engine_is45)
		{
			this.enginesw.SetActive(false);
			this.enginegeo.SetActive(true);
		}
		this.engine_is45 = true;
	}

	private void FixedUpdate()
	{
		// Flips before the test, so the body runs on the steps where the flag turns back to false:
		// steps 2, 4, 6 and so on.
		this.nextframe = !this.nextframe;
		if (!this.nextframe)
		{
			// All twelve stages are checked every time, in chain order, whether or not earlier
			// stages are active.
			if (battery_rot.transform.localEulerAngles.x < 45f)
			{
				this.battery_over45();
			}
			else if (battery_rot.transform.localEulerAngles.x > 45f)
			{
				// A reading above 45 after a below-45 one reverses the stage; repeated readings on
				// the same side do nothing.
				this.battery_under45();
			}
			if (rectifier_rot.transform.localEulerAngles.x < 45f)
			{
				this.rectifier_over45();
			}
			else if (rectifier_rot.transform.localEulerAngles.x > 45f)
			{
				this.rectifier_under45();
			}
			if (generator_rot.transform.localEulerAngles.x < 45f)
			{
				this.generator_over45();
			}
			else if (generator_rot.transform.localEulerAngles.x > 45f)
			{
				this.generator_under45();
			}
			if (buttons1_rot.transform.localEulerAngles.x < 45f)
			{
				this.buttons1_over45();
			}
			else if (buttons1_rot.transform.localEulerAngles.x > 45f)
			{
				this.buttons1_under45();
			}
			if (buttons2_rot.transform.localEulerAngles.x < 45f)
			{
				this.buttons2_over45();
			}
			else if (buttons2_rot.transform.localEulerAngles.x > 45f)
			{
				this.buttons2_under45();
			}
			if (buttons3_rot.transform.localEulerAngles.x < 45f)
			{
				this.buttons3_over45();
			}
			else if (buttons3_rot.transform.localEulerAngles.x > 45f)
			{
				this.buttons3_under45();
			}
			if (buttons4_rot.transform.localEulerAngles.x < 45f)
			{
				this.buttons4_over45();
			}
			else if (buttons4_rot.transform.localEulerAngles.x > 45f)
			{
				this.buttons4_under45();
			}
			if (buttons5_rot.transform.localEulerAngles.x < 45f)
			{
				this.buttons5_over45();
			}
			else if (buttons5_rot.transform.localEulerAngles.x > 45f)
			{
				this.buttons5_under45();
			}
			if (buttons6_rot.transform.localEulerAngles.x < 45f)
			{
				this.buttons6_over45();
			}
			else if (buttons6_rot.transform.localEulerAngles.x > 45f)
			{
				this.buttons6_under45();
			}
			if (oilpump_rot.transform.localEulerAngles.x < 45f)
			{
				this.oilpump_over45();
			}
			else if (oilpump_rot.transform.localEulerAngles.x > 45f)
			{
				this.oilpump_under45();
			}
			if (apu_rot.transform.localEulerAngles.x < 45f)
			{
				this.apu_over45();
			}
			else if (apu_rot.transform.localEulerAngles.x > 45f)
			{
				this.apu_under45();
			}
			if (engine_rot.transform.localEulerAngles.x < 45f)
			{
				this.engine_over45();
				return;
			}
			if (engine_rot.transform.localEulerAngles.x > 45f)
			{
				this.engine_under45();
			}
		}
	}
}
