/*
 * Home-screen controller that adds nothing to BaseController's behaviour.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class HomeController : BaseController {

	public HomeController() : base() {

	}
}
