/*
 * Shared constants for fading, menu display, physics layers and masks, render queues, hit
 * materials and service settings. GetHitMaterialId maps a collider's physics material to a
 * hit-material index by the first letters of the material's name.
 */
using UnityEngine;


public class Globals 
{
	public const float DEFAULT_FADE_DURATION = 0.5f;
	public static readonly Color DEFAULT_FADE_COLOR = Color.black;

	public static readonly Color LOADINGSCREEN_FADE_COLOR = Color.black;
	public static readonly Color LOADINGSCREEN_FADE_COLOR_CLEAR = new Color(0, 0, 0, 0);

	public static Color SELECTOUTLINE = new Color(	51f/255f,109f/255f,134f/255f);
	public static Color DESELECTOUTLINE = new Color( 22/255f,41/255f,47/255f);

	public const float FRISBEEMENUROTATIONSPEED = 0f;
	public const float TROPHYMENUROTATIONSPEED = 0.16f;
	
	public const float MODELDOWNSCALEFORIPAD = 5.0f / 6.0f;
	public const float OBJECT3D_Z_MENU = 1f;


	public const int LAYER_FRISBEE 				= 8;
	public const int LAYER_LEVELTRIGGERS 		= 9;
	public const int LAYER_WORLDBOUNDARY 		= 10;
	public const int LAYER_WATERCRASH 			= 11;
	public const int LAYER_LAVACRASH 			= 15;
	public const int LAYER_GROUND 				= 16;
	public const int LAYER_SPEED_EFFECT_OVERLAY	= 19;
	public const int LAYER_UIMAIN				= 20;
	public const int LAYER_UI3D					= 21;
	public const int LAYER_UIOVERLAY			= 22;

	/// <summary>
	/// Each mask sets the single bit for its layer; for example, LAYER_FRISBEE 8 gives 1 &lt;&lt; 8
	/// = 256.
	/// </summary>
	public const int LAYER_FRISBEE_MASK 				= 1 << LAYER_FRISBEE;
	public const int LAYER_LEVELTRIGGERS_MASK			= 1 << LAYER_LEVELTRIGGERS;
	public const int LAYER_WORLDBOUNDARY_MASK 			= 1 << LAYER_WORLDBOUNDARY;
	public const int LAYER_WATERCRASH_MASK 				= 1 << LAYER_WATERCRASH;
	public const int LAYER_LAVACRASH_MASK 				= 1 << LAYER_LAVACRASH;
	public const int LAYER_GROUND_MASK 					= 1 << LAYER_GROUND;
	public const int LAYER_SPEED_EFFECT_OVERLAY_MASK 	= 1 << LAYER_SPEED_EFFECT_OVERLAY;
	public const int LAYER_UIMAIN_MASK 					= 1 << LAYER_UIMAIN;
	public const int LAYER_UI3D_MASK 					= 1 << LAYER_UI3D;
	public const int LAYER_UIOVERLAY_MASK 				= 1 << LAYER_UIOVERLAY;
	
	/// <summary>
	/// 0xFFFFFF keeps only layers 0 to 23. The crash mask then drops the frisbee and level-trigger
	/// layers, and the collide mask also drops the water and lava crash layers.
	/// </summary>
	public const int FRISBEE_CRASH_LAYERMASK 	= 0xFFFFFF & ~(LAYER_FRISBEE_MASK | LAYER_LEVELTRIGGERS_MASK);
	public const int FRISBEE_COLLIDE_LAYERMASK 	= 0xFFFFFF & ~(LAYER_FRISBEE_MASK | LAYER_LEVELTRIGGERS_MASK | LAYER_WATERCRASH_MASK | LAYER_LAVACRASH_MASK);
	public const int ALL_UILAYERS_MASK			=	LAYER_UIMAIN_MASK | LAYER_UI3D_MASK | LAYER_UIOVERLAY_MASK;
	public const int FRISBEE_SHADOW_RECIEVERS_MASK 	= LAYER_GROUND_MASK;

	/// <summary>
	/// Unity draws lower render queues first, so the shadow is drawn, then the trail, and then the
	/// frisbee itself on top.
	/// </summary>
	public const int RENDER_QUEUE_FRISBEE 	= 2100;
	public const int RENDER_QUEUE_FRISBEE_TRAIL = 2099;
	public const int RENDER_QUEUE_FRISBEE_SHADOW = 2098;

	//Array of sound prefab paths to load
	public static readonly string[] HIT_MATERIAL_SOUND_PATHS = {
		"audio/gameplay/crash_stone",
		"audio/gameplay/crash_metal",
		"audio/gameplay/crash_water",
		"audio/gameplay/crash_wood",
		"audio/gameplay/crash_dirt",
		"audio/gameplay/crash_grass",
		"audio/gameplay/crash_lava"
	};

	/// <summary>
	/// These values are positions in HIT_MATERIAL_SOUND_PATHS, from stone at 0 through lava at 6,
	/// so the array and the constants must be reordered together.
	/// </summary>
	public const int HIT_MATERIAL_STONE = 0;
	public const int HIT_MATERIAL_METAL = 1;
	public const int HIT_MATERIAL_WATER = 2;
	public const int HIT_MATERIAL_WOOD = 3;
	public const int HIT_MATERIAL_DIRT = 4;
	public const int HIT_MATERIAL_GRASS = 5;
	public const int HIT_MATERIAL_LAVA = 6;
	public const int HIT_MATERIAL_DEFAULT = HIT_MATERIAL_GRASS;

	public const bool SOCIALMANAGER_DEBUG_MODE = false;
	public const bool DEBUG = true;
	public const bool DEBUG_ENABLE_DEBUG_MENU = false;
	public const int DEBUG_START_COINS = 0;
	public const bool DEBUG_ALWAYS_ONE_GIFT_IN_EDITOR = false;

	public const string FLURRY_APPLICATION_KEY = "YOUR_FLURRY_APPLICATION_KEY";
	/// <summary>
	/// The format placeholders pad to two digits, so world 3, level 7 gives
	/// "GameOver(World03,Level07)".
	/// </summary>
	public const string FLURRY_GAME_OVER_EVENT = "GameOver(World{0:D2},Level{1:D2})";
	public const string FLURRY_GAME_OVER_ARG = "Result";
	public const string FLURRY_SHOW_SCREEN_EVENT = "ShowScreen({0})";
	public const string FLURRY_GAME_OVER_CONTROLSCHEME_USED_EVENT = "GameOver Controlscheme";
	public const string FLURRY_GAME_OVER_CONTROLSCHEME_USED_ARG = "Controlscheme";

	public const string CHARTBOOST_IOS_APPID = "YOUR_CHARTBOOST_APP_ID";
	public const string CHARTBOOST_IOS_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";

	public const int LEVELS_TO_COMPLETE_BEFORE_ACTIVATING_ADS = 3;

	public const string ADCOLONY_APPID = "YOUR_ADCOLONY_APP_ID";
	public const string ADCOLONY_ZONEID = "YOUR_ADCOLONY_ZONE_ID";

	/// <summary>
	/// Matching is case-sensitive and looks at the first character only. A missing material, an
	/// empty name or an unmatched letter falls back to HIT_MATERIAL_DEFAULT, which is grass.
	/// </summary>
	public static int GetHitMaterialId(Collider collider)
    {
        PhysicMaterial material = collider.sharedMaterial;

		if(material != null && !string.IsNullOrEmpty(material.name))
        {
            string materialName = material.name;
			
			if(materialName[0] == 's') // stone
				return Globals.HIT_MATERIAL_STONE;
			
			if(materialName[0] == 'm') // metal
				return Globals.HIT_MATERIAL_METAL;
			
			if(materialName[0] == 'w') 
			{
				// Any name starting with "wa" counts as water and every other name starting with
				// "w" counts as wood. The length check keeps a one-letter name "w" from reading
				// past the end.
				if(materialName.Length > 1 && materialName[1] == 'a') // water
					return Globals.HIT_MATERIAL_WATER;
				else // (if materialName = "wood")
					return Globals.HIT_MATERIAL_WOOD;
			}
			
			if(materialName[0] == 'd') // dirt
				return Globals.HIT_MATERIAL_DIRT;
			
			if(materialName[0] == 'g') // grass
				return Globals.HIT_MATERIAL_GRASS;
			
			if(materialName[0] == 'l') // lava
				return Globals.HIT_MATERIAL_LAVA;
        }
        
        return Globals.HIT_MATERIAL_DEFAULT;
	}
}
