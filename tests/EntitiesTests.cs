using System;
using Unity.Entities;
using Unity.NetCode;
using Xunit;

public class EntitiesTests
{
    [Fact]
    public void DestroyEventsRemovesOnlyEventsThatAreDue()
    {
        using var server = ClientServerBootstrap.CreateServerWorld("server");
        var em = server.EntityManager;
        var due = em.CreateEntity();
        em.AddComponentData(due, new EventDestroyAt { TimeToDestroyAt = 0.05 });
        var later = em.CreateEntity();
        em.AddComponentData(later, new EventDestroyAt { TimeToDestroyAt = 10 });

        for (int i = 0; i < 5; i++)
            server.Update();

        Assert.False(em.Exists(due));
        Assert.True(em.Exists(later));
    }

    [Fact]
    public void ChangeSoulGroupMovesTheSoulBetweenBuffers()
    {
        using var server = ClientServerBootstrap.CreateServerWorld("server");
        var em = server.EntityManager;
        var from = em.CreateEntity();
        var to = em.CreateEntity();
        var soul = em.CreateEntity();
        em.AddBuffer<SoulBufferElement>(from).Add(new SoulBufferElement { Soul = soul });
        em.AddBuffer<SoulBufferElement>(to);
        em.AddComponentData(soul, new SoulGroupMember { MyGroup = from });
        em.AddComponentData(soul, new SoulGroupWasChanged());
        em.AddComponentData(soul, new ChangeSoulGroup { SoulGroupToMoveTo = to });

        server.Update();

        Assert.True(em.GetBuffer<SoulBufferElement>(from).IsEmpty);
        Assert.Equal(soul, em.GetBuffer<SoulBufferElement>(to)[0].Soul);
        Assert.Equal(to, em.GetComponentData<SoulGroupMember>(soul).MyGroup);
        Assert.Equal(server.Time.ElapsedTime, em.GetComponentData<SoulGroupWasChanged>(soul).WasChangedAt);
        Assert.False(em.HasComponent<ChangeSoulGroup>(soul));

        var noBuffer = em.CreateEntity();
        em.AddComponentData(soul, new ChangeSoulGroup { SoulGroupToMoveTo = noBuffer });
        Assert.Contains("does not have a buffer", Assert.ThrowsAny<Exception>(() => server.Update()).Message);
    }
}
