/// <summary>
/// Stops the Spawner on the same object and reports completion immediately.
/// </summary>
public class LandscapeElementSpawnerController : LandscapeElementController
{
    public override void Stop()
    {
        var spawner = GetComponent<Spawner>();
        spawner.Stop();
        EndStop();
    }
}
