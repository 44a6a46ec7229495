/*
 * Reward-ad event codes numbered 101 to 111; NONE follows implicitly as 112.
 */
using UnityEngine;

public enum EventTypeCodeRewardADSCode
{
    _eventRewardCodeIndex = 101,
	_eventRewardCodeIndex2 = 102,
	_eventRewardCodeIndex3 = 103,
	_eventRewardCodeIndex4 = 104,
	_eventRewardCodeIndex5 = 105,
	_eventRewardCodeIndex6 = 106,
	_eventRewardCodeIndex7 = 107,
	_eventRewardCodeIndex8 = 108,
	_eventRewardCodeIndex9 = 109,
	_eventRewardCodeIndex10 = 110,
    _eventRewardCodeIndex11 = 111,
    NONE,
}
