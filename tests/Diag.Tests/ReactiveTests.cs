/*
 * Checks that setting UiMessage.Message notifies through both PropertyChanged and WhenAnyValue,
 * and only when the value really changes.
 */
using System;
using System.Collections.Generic;
using Diag;
using ReactiveUI;
using Xunit;

namespace Diag.Tests
{
    public class ReactiveTests
    {
        // The [Reactive] weaver turns the auto-property's setter into RaiseAndSetIfChanged.
        [Fact]
        public void ReactivePropertyRaisesChangeNotifications()
        {
            var message = new UiMessage();
            var changed = new List<string>();
            var seen = new List<string>();
            message.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
            using var sub = message.WhenAnyValue(m => m.Message).Subscribe(seen.Add);

            message.Message = "scanning";
            // Setting the same value again must raise nothing, so neither list gets a second
            // entry.
            message.Message = "scanning";

            Assert.Equal(new[] { nameof(UiMessage.Message) }, changed);
            // WhenAnyValue emits the current value on subscribe, hence the leading null before the
            // first set.
            Assert.Equal(new[] { null, "scanning" }, seen);
        }
    }
}
