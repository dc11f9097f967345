/*
 * Callback receiving the finished tester, plus a three-state test outcome.
 */
namespace IntegrationUtil.Logic.PumpStation
{
    public delegate void TestCompletedEventHandler(ModbusConnectionTester test);
    public enum TestResult { NotTested, Ok, NotOk }
}
