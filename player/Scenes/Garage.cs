/*
 * Builds the garage and paint shop scenes. Garage makes a bike spawner and two upgrader menus,
 * tuning and customizer, under CanvasSwitcher. The two menus share one set of cameras found by
 * reflection, and the customizer also gets three category carousels from Selector. PaintShop
 * builds the spawner's price and swatch UI, a colorpicker2 whose targets are children of the
 * selected bike prefab, and one load and one save button per preset colour. ColorChart supplies
 * its 2x2 colour chart.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Garage()
	{
		GameObject spawner = Build.Obj("motoSpawner");
		spawner.AddComponent<MotoSpawner>();
		GarageScript garage = Build.Add<GarageScript>("GarageMenu", null);
		Dictionary<string, GameObject> cams = new Dictionary<string, GameObject>();
		GameObject camHolder = Build.Obj("GarageCameras");
		GameObject sw = Build.Obj("CanvasSwitcher");
		// No script switches the menus: the one that GarageScript.Tune or Customize asked for is shown.
		bool tuning = gameManagerSingleton.Instance != null && gameManagerSingleton.Instance.garageTuning;
		upgraderScript custom = null;
		foreach (string menu in new[] { "TuningMenu", "CustomizerMenu" })
		{
			// Only the menu matching the flag is active: true shows TuningMenu and hides
			// CustomizerMenu, and false does the reverse.
			GameObject c = Build.Canvas(menu, sw, (menu == "TuningMenu") == tuning);
			// The customizer comes last in the loop, so custom ends up holding its upgrader.
			upgraderScript u = custom = c.AddComponent<upgraderScript>();
			u.moto = spawner;
			u.upgradeCategoryText = Build.Text("CategoryText", c);
			u.upgradeStageText = Build.Text("StageText", c);
			u.upgradeCostValueText = Build.Text("CostText", c);
			u.partDescription = Build.Text("PartDescription", c);
			bool tune = menu == "TuningMenu";
			// The button gets no label of its own; the UpgradeText made next is its only Text.
			u.upgradeButton = Build.Button("UpgradeButton", c).On(u, tune ? "UpgradeSelectedCategory" : "BuySelectedPart");
			u.upgradeUpgrade = Build.Text("UpgradeText", u.upgradeButton.gameObject, tune ? "Upgrade" : "Buy");
			// The customizer's part buttons; the tuning menu keeps unwired ones for upgraderScript.Start.
			u.selectButton = Build.Button("SelectButton", c, "Select");
			u.leftCustomizeArrow = Build.Button("LeftArrow", c).gameObject;
			u.rightCustomizeArrow = Build.Button("RightArrow", c).gameObject;
			u.cameraToggleIcon = Build.Button("CameraToggle", c);
			if (tune)
			{
				Build.Button("EngineButton", c, "Engine").On(u, "CategorySelectEngine");
				Build.Button("HandlingButton", c, "Handling").On(u, "CategorySelectHandling");
				Build.Button("BrakesButton", c, "Brakes").On(u, "categorySelectBrakes");
				Build.Button("ResetButton", c, "Reset").On(u, "ResetSelectedStats");
				Build.Button("GiveCRButton", c, "+10,000").On(u, "GiveCR");
				Build.Button("ResetGameButton", c, "Reset Game").On(u, "ResetGame");
			}
			else
			{
				u.selectButton.On(u, "SelectSelectedPart");
				u.leftCustomizeArrow.GetComponent<Button>().On(u, "PreviousCustomPart");
				u.rightCustomizeArrow.GetComponent<Button>().On(u, "NextCustomPart");
				u.cameraToggleIcon.On(u, "CameraToggle");
			}
			Build.Button("ShowRoomButton", c, "Showroom").On(garage, "ShowRoom");
			// Each public upgraderScript field whose name ends in "Camera", apart from
			// activeCamera, gets an object named after the field with a Camera on it. The
			// dictionary makes both menus share one such object per field. Only instrumentCamera
			// starts active, and each of these fields must accept a GameObject or SetValue throws.
			foreach (FieldInfo f in typeof(upgraderScript).GetFields())
			{
				if (!f.Name.EndsWith("Camera") || f.Name == "activeCamera") continue;
				if (!cams.ContainsKey(f.Name)) cams[f.Name] = Build.Add<Camera>(f.Name, camHolder, f.Name == "instrumentCamera").gameObject;
				f.SetValue(u, cams[f.Name]);
			}
		}
		customizerMenuSelectScript m = custom.gameObject.AddComponent<customizerMenuSelectScript>();
		m.UpgraderScript = custom;
		m.mainCustomizerSelector = Build.Obj("MainSelector", custom.gameObject);
		// Each group calls its own method, for example "Cockpit" calls CockpitCustomizerSelect.
		foreach (string group in new[] { "Cockpit", "Bodywork", "Mechanicals" })
			Build.Button(group, m.mainCustomizerSelector, group).On(m, group + "CustomizerSelect");
		m.cockpitSelector = Selector("CockpitSelector", m, "HandleBars Mirrors FrontLights Instruments");
		m.bodyworkSelector = Selector("BodyworkSelector", m, "FrontFender RearFender SideCovers Seat Tank RearLight");
		m.mechanicalsCustomizerSelector = Selector("MechanicalsSelector", m,
			"Exhaust Forks RearSuspension Shocks Brakes Tyres RearBrake Wheels Intake Motor");
	}

	/// <summary>A customizer sub-menu: a snapping carousel of category buttons, 200 apart, each snapping to itself and
	/// choosing its part category, and a back button to the main selector.</summary>
	static GameObject Selector(string name, customizerMenuSelectScript menu, string categories)
	{
		GameObject go = Build.Obj(name, menu.gameObject);
		ScrollRectSnapScript s = go.AddComponent<ScrollRectSnapScript>();
		s.panel = Build.Image("ScrollPanel", go).GetComponent<RectTransform>();
		s.center = Build.Image("Center", go).GetComponent<RectTransform>();
		string[] c = categories.Split(' ');
		s.bttn = new Button[c.Length];
		for (int i = 0; i < c.Length; i++)
		{
			// Each category button carries two listeners: OnClick with its index on the carousel,
			// then CustomizeSelect plus the category on the upgrader. Click invokes the whole
			// onClick, so "click CockpitSelector OnClick 2" presses FrontLights and runs both.
			s.bttn[i] = Build.Button(c[i], s.panel.gameObject, c[i]).On(s, "OnClick", i).On(menu.UpgraderScript, "CustomizeSelect" + c[i]);
			// Buttons sit 200 apart along x, so Mirrors lands at 200 and the tenth mechanicals
			// entry at 1800.
			s.bttn[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(200 * i, 0);
		}
		Build.Button("Back", go, "Back").On(menu, "MainCustomizerSelect");
		return go;
	}

	/// <summary>The paint shop's chart: a few distinct colours, one a quarter of the texture.</summary>
	public static Texture2D ColorChart()
	{
		// At 2x2, each of the four pixels covers a quarter of the texture.
		Texture2D t = new Texture2D(2, 2);
		t.SetPixel(0, 0, Color.red);
		t.SetPixel(1, 0, Color.green);
		t.SetPixel(0, 1, Color.blue);
		t.SetPixel(1, 1, Color.yellow);
		return t;
	}

	static void PaintShop()
	{
		MotoSpawner sp = Build.Add<MotoSpawner>("motoSpawner", null);
		GameObject ui = Build.Canvas("PaintShopCanvas");
		sp.paintjobPriceText = Build.Text("PaintjobPrice", ui);
		sp.mCol = Build.Image("MainSwatch", ui);
		sp.sCol = Build.Image("SecondarySwatch", ui);
		sp.dCol = Build.Image("DetailSwatch", ui);
		sp.fCol = Build.Image("FrameSwatch", ui);
		Build.Button("Confirm", ui, "Confirm").On(sp, "CallConfirmPaint");
		Build.Button("Cancel", ui, "Cancel").On(sp, "Cancel");
		// Both canvases have Confirm and Cancel buttons. Click tells them apart by target, either
		// motoSpawner or PaintShopMenu.
		GameObject twoColour = Build.Canvas("PaintShopMenu");
		PaintShopMenu psm = twoColour.AddComponent<PaintShopMenu>();
		Build.Button("Confirm", twoColour, "Confirm").On(psm, "Confirm");
		Build.Button("Cancel", twoColour, "Cancel").On(psm, "Cancel");

		colorpicker2 cp = Build.Add<colorpicker2>("colorpickercontainer", null);
		// The targets are the chosen bike's prefab cubes: the spawned copy shares their materials.
		gameManagerSingleton gm = gameManagerSingleton.Instance;
		// Unlike Garage, this needs the game manager to exist and the saved index, 0 by default,
		// to be within motorcycleList. The prefab's third child must also have at least four
		// children.
		Transform chassis = gm.motorcycleList[GamePlayerPrefs.GetInt("SelectedMotorcycle", 0)].transform.GetChild(2);
		cp.mainTarget = chassis.GetChild(0);
		cp.secTarget = chassis.GetChild(1);
		cp.detTarget = chassis.GetChild(2);
		cp.frmTarget = chassis.GetChild(3);
		cp.mainButton = Build.Button("MainColorButton", ui, "Main").On(cp, "MainColorSelector").GetComponentInChildren<Text>();
		cp.secButton = Build.Button("SecondaryColorButton", ui, "Secondary").On(cp, "SecondaryColorSelector").GetComponentInChildren<Text>();
		cp.detButton = Build.Button("DetailColorButton", ui, "Detail").On(cp, "DetailColorSelector").GetComponentInChildren<Text>();
		cp.frmButton = Build.Button("FrameColorButton", ui, "Frame").On(cp, "FrameColorSelector").GetComponentInChildren<Text>();
		// Copy the selected part's colour from another part (asked first).
		foreach (string c in new[] { "Main", "Sec", "Det", "Frm" }) Build.Button("CopyFrom" + c, ui, "= " + c).On(cp, "CallTarget" + c + "Col");
		cp.selectedColor = cp.presetSelectedColor = Color.yellow;
		cp.deselectedColor = cp.presetUnselectedColor = Color.white;
		cp.colorPicker = ColorChart();
		GameObject panel = Build.Image("PresetPanel", ui).gameObject;
		cp.presetPanel = panel.GetComponent<RectTransform>();
		cp.presetPanel.anchoredPosition = new Vector2(-500, 0);
		cp.presetButtonText = Build.Button("PresetButton", ui, "Presets").On(cp, "PresetPanelToggle").GetComponentInChildren<Text>();
		cp.loadPanelButton = Build.Button("LoadPanelButton", panel).On(cp, "PresetLoadSelect").gameObject;
		cp.savePanelButton = Build.Button("SavePanelButton", panel).On(cp, "PresetSaveSelect").gameObject;
		cp.presetLoadText = Build.Text("Text", cp.loadPanelButton, "Load");
		cp.presetSaveText = Build.Text("Text", cp.savePanelButton, "Save");
		cp.loadPanel = Build.Obj("LoadPanel", panel);
		cp.savePanel = Build.Obj("SavePanel", panel);
		// Eight preset colours give LoadPreset0 to LoadPreset7 and SavePreset0 to SavePreset7,
		// each passing its own index as the argument.
		int slots = gm.presetMotorcycleColor.Length;
		cp.loadPreset = new Image[slots];
		cp.savePreset = new Image[slots];
		for (int i = 0; i < slots; i++)
		{
			cp.loadPreset[i] = Build.Button("LoadPreset" + i, cp.loadPanel).On(cp, "CallLoadPresetColor", i).GetComponent<Image>();
			cp.savePreset[i] = Build.Button("SavePreset" + i, cp.savePanel).On(cp, "CallSavePresetColor", i).GetComponent<Image>();
		}
	}
}
