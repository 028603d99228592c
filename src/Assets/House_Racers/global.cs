using UnityEngine;

// The gamemode at the moment, but you may also put various kinds of stuff in here.
public enum gamemode
{
	singleplayer,
	multiplayer_server,
	multiplayer_client,
	none
}

public enum menus 
{
	intro,
	options,
	selectcar,
	selectlevel,
	selectplayername,
	selectnetwork,
	selectmultiplayertype,
	selectserver,
	selectclient,
	license_check,
	license_valid,
	license_invalid,
	update_check,
	update_available,
	update_unavailable,
	aboutbox,
	trialwarning,
	nomenu
}
