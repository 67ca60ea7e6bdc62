/*
 * Covers two lesson-side rules: the new-course page catching a classroom name its course already
 * holds, and DanmuManager dropping a bullet comment whose id it has seen.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Rain.Tests
{
    public class LessonTests
    {
        static LessonTests()
        {
            MonoLoad.Prime();
        }

        [Fact]
        public void NewClassroomNamedLikeAnExistingOneGetsASuggestedNameBeforeAnyRequest()
        {
            // The chooser hands the selected course to its new-course page (ClassroomList.AddClassroom_Click).
            var page = new Lesson.NewCourse(null);
            // Course 5 already holds a classroom named A, so the name typed below clashes.
            var course = new Lesson._Course(5, "Physics") { Classrooms = new List<Lesson._Classroom> { new Lesson._Classroom(9, "A", "") } };
            page.SetDataSource(course);
            Func<string, Control> find = name => page.Controls.Find(name, true)[0];
            Assert.Equal("Physics", find("courseNameTb").Text);
            Assert.False(find("courseNameTb").Enabled);

            find("classNameTb").Text = "A";
            // The private click handler is invoked through reflection with a null sender, as a
            // click would run it.
            typeof(Lesson.NewCourse).GetMethod("NewCourse_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, EventArgs.Empty });

            Assert.False(find("OptionPanel").Enabled);
            // For the clash the page suggests A(1), disables the options and leaves the typed name
            // unchanged.
            Assert.Contains("A(1)", find("TipsLabel_Existed").Text);
            Assert.Equal("A", find("classNameTb").Text);
        }

        [Fact]
        public void BulletCommentArrivingTwiceIsKeptOnce()
        {
            var dm = new DanmuManager();
            Assert.True(dm.AddDanmu(7, "first"));
            // The id, 7, decides duplicates: the second call returns false and the first text is
            // kept.
            Assert.False(dm.AddDanmu(7, "again"));
            Assert.Equal("first", Assert.Single(dm.DanmuList).Value);
        }
    }
}
