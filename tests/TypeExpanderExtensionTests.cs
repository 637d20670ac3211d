/*
 * Tests the extension methods that reach properties by a dot-separated path, and
 * TimeSpan.ToHHMMSS. Each path segment names a property of the value that the previous segment
 * returned. An empty path stands for the object itself.
 */
using System;
using solbeBex.Utility.Extensions;
using Xunit;

namespace solbeBex.Client.Presentation.Tests
{
    public class TypeExpanderExtensionTests
    {
        public class Inner
        {
            public string B { get; set; }
        }

        public class Outer
        {
            public Inner A { get; set; }
        }

        [Fact]
        public void GetAndSetPropertyByDottedPath()
        {
            var obj = new Outer { A = new Inner { B = "старое" } };

            Assert.Equal("старое", obj.GetProperty("A.B"));
            obj.SetProperty("A.B", "новое");
            Assert.Equal("новое", obj.A.B);
            Assert.Same(obj, obj.GetProperty(""));
        }

        [Fact]
        public void HasProperty()
        {
            var obj = new Outer { A = new Inner() };

            Assert.True(obj.HasProperty("A.B"));
            Assert.True(obj.HasProperty(""));
            Assert.False(obj.HasProperty("A.C"));
            // A null link in the path (A is null here) or a null root makes HasProperty return
            // false instead of throwing.
            Assert.False(new Outer().HasProperty("A.B"));
            Assert.False(((object)null).HasProperty("A"));
        }

        [Fact]
        public void MissingProperty()
        {
            var obj = new Outer { A = new Inner() };

            // GetProperty and SetProperty throw NotImplementedException naming the missing
            // segment. GetPropertyOrNull gives null both for a missing property and for a null
            // link.
            var error = Assert.Throws<NotImplementedException>(() => obj.GetProperty("A.C"));
            Assert.Equal("Свойство C не найдено", error.Message);
            Assert.Throws<NotImplementedException>(() => obj.SetProperty("C", 1));
            Assert.Null(obj.GetPropertyOrNull("A.C"));
            Assert.Null(new Outer().GetPropertyOrNull("A.B"));
        }

        [Theory]
        [InlineData(0, "0:00")]
        [InlineData(65, "1:05")]
        [InlineData(3725, "1:02:05")]
        [InlineData(86405, "24:00:05")]
        public void ToHHMMSS(int seconds, string expected)
        {
            Assert.Equal(expected, TimeSpan.FromSeconds(seconds).ToHHMMSS());
        }
    }
}
