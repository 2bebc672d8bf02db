/// <summary>
/// Named values for colour slots, supported games, training modes, interface languages, maps,
/// messenger listener requirement, movement axis, statistics period, sniper-mode state and weapon
/// type, each numbered from zero. Game and LocalizationLanguage are marked serializable, so they
/// can be stored as plain integers.
/// </summary>
public enum Colors {
	walls = 0,
	targets = 1,
	misses = 2,
	sparks = 3,
	lines = 4,
	targets2 = 5,
}

[System.Serializable]
public enum Game {
	cs_go = 0,
	overwatch = 1,
	battlefield4 = 2,
	paladins = 3,
}

public enum GameMode {
	simple = 0,
	strafing = 1,
	classic = 2,
	penta = 3,
	reflex = 4,
	fast_aim = 5,
	lightning_gun = 6,
	sniper = 7,
}

public enum Language {
	english = 0,
	russian = 1,
}

[System.Serializable]
public enum LocalizationLanguage {
	english = 0,
	russian = 1,
	chineese = 2,
	korean = 3,
	japanese = 4,
}

public enum Map {
	hall = 0,
	a_plant = 1,
	b_plant = 2,
	box_long = 3,
}

public enum MessengerMode {
	DONT_REQUIRE_LISTENER = 0,
	REQUIRE_LISTENER = 1,
}

public enum MovingAxis {
	x = 0,
	y = 1,
	z = 2,
}

public enum Period {
	last = 0,
	daily = 1,
	monthly = 2,
	yearly = 3,
}

internal enum SniperModeState {
	checkTargetActive = 0,
	waitTimer = 1,
}

public enum WeaponType {
	pistol = 0,
	automatic_rifle = 1,
	sniper_rifle = 2,
	lightning_gun = 3,
}
