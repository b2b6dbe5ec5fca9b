// Plain stand-in for the engine's job system (Unity.Jobs): jobs run at once when scheduled, so a
// handle has nothing left to wait for.
namespace Unity.Jobs
{
    public struct JobHandle
    {
        public void Complete() { }
    }
}
