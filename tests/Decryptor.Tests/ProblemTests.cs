/*
 * Tests Problem by itself: the version 2 planted solution is among the generated ones, the
 * minimal-solution choice, matrix validation, and a BinaryFormatter round trip like the one the
 * server uses for sending.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Common;
using Xunit;

namespace Decryptor.Tests
{
    public class ProblemTests
    {
        [Fact]
        public void version2PlantedSolutionIsFoundByMakeSolutions()
        {
            Problem planted = new Problem(1, "", 7, 8, 3, 42, 2);
            // The planted key must be among all the solutions that makeSolutions produces.
            Assert.Contains(planted.getMinSol(), Chain.solved(planted).getSolutions().ToArray());
        }

        [Fact]
        public void findMinSolChoosesTheShortestThenTheLexicallySmallest()
        {
            Problem p = new Problem(1);
            p.onProgChanged += delegate (object sender) { };
            // All four candidates have length 4, so the length rule ties. {0,1,1,0} is the only
            // one starting with 0, so it comes first when compared in order.
            p.addSolution(new int[] { 1, 1, 1, 0 });
            p.addSolution(new int[] { 1, 1, 0, 0 });
            p.addSolution(new int[] { 0, 1, 1, 0 });
            p.addSolution(new int[] { 1, 0, 1, 0 });
            p.findMinSol();
            Assert.Equal(new int[] { 0, 1, 1, 0 }, p.getMinSol());
        }

        [Fact]
        public void validateProblemRejectsValuesOutOfRangeAndZeroRows()
        {
            // With q = 5, values must lie in 0 to 4: the 5 and the -1 fail, and so does the row of
            // only zeros.
            Assert.True(Problem.validateProblem(5, new int[][] { new[] { 0, 4 }, new[] { 1, 0 } }));
            Assert.False(Problem.validateProblem(5, new int[][] { new[] { 0, 5 }, new[] { 1, 0 } }));
            Assert.False(Problem.validateProblem(5, new int[][] { new[] { 0, 4 }, new[] { -1, 2 } }));
            Assert.False(Problem.validateProblem(5, new int[][] { new[] { 0, 4 }, new[] { 0, 0 } }));
        }

        [Fact]
        public void binaryFormatterRoundTripKeepsSerialMsgQAndMatrix()
        {
            Problem sent = new Problem(3, "a problem", 7, 4, 3, 1, 1);
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, sent);
            stream.Position = 0;
            Problem got = (Problem)new BinaryFormatter().Deserialize(stream);
            // The ToString comparison covers what the name calls serial and message, and Q and the
            // matrix are compared on their own.
            Assert.Equal(sent.ToString(), got.ToString());
            Assert.Equal(7, got.getQ());
            Assert.Equal(sent.getMatrix(), got.getMatrix());
        }
    }
}
