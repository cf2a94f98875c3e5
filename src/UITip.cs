/*
 * The toast window: ShowTip shows a message over everything for the length of the tip animation
 * and then hides itself; a new tip replaces the one showing and starts the time again.
 */
using FairyGUI;

public class UITip : UIBase
{
    public static UITip Instance { get; private set; }

    private GTextField _labelTip;
    private Transition _animTip;

    public UITip(E_UIType uiType) : base(uiType)
    {
        Instance = this;
    }

    public override string PackageResPath
    {
        get { return DefineGame.PackageResPath_Hall; }
    }

    protected override void OnMyInitUI()
    {
        // The toast never takes a tap from the screen under it.
        contentPane.touchable = false;
        _labelTip = contentPane.GetChild("LabelTip").asTextField;
        _animTip = contentPane.GetTransition("AnimTip");
    }

    public void ShowTip(string tip)
    {
        Show();
        _labelTip.text = tip;
        _animTip.Stop(true, false);
        _animTip.Play(Hide);
    }
}
