using System;
using System.Collections.Generic;
using Common;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace Common.Tests
{
    public class WorkflowTests : IDisposable
    {
        public class Service
        {
        }

        public class Ping : CompositePresentationEvent<string>
        {
        }

        private readonly List<string> _received = new List<string>();

        public WorkflowTests()
        {
            Workflow.Clear();
        }

        public void Dispose()
        {
            Workflow.Clear();
        }

        [Fact]
        public void Get_CreatesRegistersAndReturnsTheSameService()
        {
            var first = Workflow.Get<Service>();

            Assert.NotNull(first);
            Assert.Same(first, Workflow.Get<Service>());
            Assert.Same(first, Workflow.GetOrThrow<Service>());
        }

        [Fact]
        public void RegisterInstance_ReplacesWhatGetReturns()
        {
            var service = new Service();
            Workflow.RegisterInstance(service);
            Workflow.RegisterInstance(new Service(), "other");

            Assert.Same(service, Workflow.Get<Service>());
            Assert.NotSame(service, Workflow.Get<Service>("other"));
        }

        [Fact]
        public void GetOrThrow_ThrowsWhenNothingIsRegistered()
        {
            Assert.Throws<InvalidOperationException>(() => Workflow.GetOrThrow<Service>());
        }

        [Fact]
        public void EventAggregator_DeliversPublishedPayloadToSubscribers()
        {
            Workflow.Subscribe<Ping, string>(OnPing);

            Workflow.GetEvent<Ping>().Publish("hello");

            Assert.Equal(new[] { "hello" }, _received);
        }

        [Fact]
        public void Clear_LeavesEarlierSubscribersOnTheOldAggregator()
        {
            Workflow.Subscribe<Ping, string>(OnPing);
            Workflow.Clear();

            Workflow.GetEvent<Ping>().Publish("after clear");

            Assert.Empty(_received);
        }

        private void OnPing(string payload)
        {
            _received.Add(payload);
        }
    }
}
