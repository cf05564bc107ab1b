/// <summary>
/// Theme panel's prop counts; Awake publishes the live panel as Instance.
/// </summary>
public class ThemeViews : PropViews
{
    public static ThemeViews Instance;

    void Awake()
    {
        Instance = this;
    }
}
