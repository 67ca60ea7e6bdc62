/*
 * Declares lesson types: an internal data-source setter, Normal and Paper presentation modes, and
 * plain value structs for problem results (label, value), quiz result ranges (from, to, count) and
 * quiz display entries.
 */
namespace Rain.Lesson
{
    internal interface IDataSource
    {
        void SetDataSource(object source);
    }

    public enum PresentationType
    {
        Normal = 0,
        Paper = 1
    }

    public struct ProblemRusultData
    {
        public string label;
        public int value;
    }

    public struct QuizRusultData
    {
        public decimal from;
        public decimal to;
        public int count;
    }

    public struct QuizShowData
    {
        public string Name;
        public int Num;
        public int Index;
    }
}
