/// <summary>
/// Carries an event: the Unity component that raised it, a name string and an optional payload,
/// which the two-argument constructor sets to null.
/// </summary>
public class Notification 
{
    public UnityEngine.Component sender;
    public string name;
    public object data;

    public Notification(UnityEngine.Component aSender, string aName)
    {
        this.sender = aSender;
        this.name = aName;
        this.data = null;
    }

    public Notification( UnityEngine.Component aSender, string aName, object aData)
    {
        this.sender = aSender;
        this.name = aName;
        this.data = aData;
    }
}
