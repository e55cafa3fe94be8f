/*
 * Inactive state that adds nothing to SOLBEZOStateInactive.
 */
using UnityEngine;

public class SOLBEZOStateInactive_Airplay : SOLBEZOStateInactive {

}
