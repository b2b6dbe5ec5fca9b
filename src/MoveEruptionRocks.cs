/*
 * A server-only fixed-step system that, once any EruptionRockData exists, runs
 * MoveEruptionRocksJob in parallel over the job's default query, chained on Dependency.
 */
using Unity.Burst;
using Unity.Entities;

[BurstCompile]
[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class MoveEruptionRocks : SystemBase
{
    private MoveEruptionRocksJob.InternalCompilerQueryAndHandleData _moveRocksJobData;

    protected override void OnCreate()
    {
        RequireForUpdate<EruptionRockData>();
        // Init runs once here, so the query and type handles exist before the first update uses
        // them.
        _moveRocksJobData.Init(ref CheckedStateRef, true);
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        // The job's own Schedule methods throw, so it runs through its query and handle data.
        var job = new MoveEruptionRocksJob();
        // The type handles are refreshed on every update before scheduling; without this they
        // would be stale.
        _moveRocksJobData.__TypeHandle.Update(ref CheckedStateRef);
        Dependency = _moveRocksJobData.ScheduleParallel(ref job, _moveRocksJobData.DefaultQuery, Dependency);
    }
}
