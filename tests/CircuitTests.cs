/*
 * Exercises the circuit simulator scene end to end: every test first starts the Simulator scene
 * through Host, then builds a circuit with SimulatorScene helpers or with clicks, drags and double
 * clicks at world points. It then checks LEDs, gate outputs, port current values or the submit
 * notification. Clicking SimulatorScene.BatteryPoint switches the battery, and in the tests that
 * drag wires that click comes after the last drag. The theories call Host.Start again for each
 * case, and the gate theory does so for each truth-table row.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CircuitTests
{
    static Vector3 At(float x, float y) => new Vector3(x, y);

    static LEDLight Led(float x, float y) => SimulatorScene.Place<LEDLight>(SimulatorScene.LedOption, At(x, y));

    [Fact]
    public void PressingTheBatteryTogglesTheSimulationAndTheLed()
    {
        Host.Start("Simulator");
        LEDLight led = SimulatorScene.WorkingCircuit();
        Material battery = Object.FindObjectOfType<Battery>().GetComponent<MeshRenderer>().material;
        // Before any click the battery is gray and the LED dark, and each click below flips both,
        // with white meaning on.
        Assert.Equal(Color.gray, battery.color);
        Assert.False(led.IsTurnedOn);

        Host.Click(SimulatorScene.BatteryPoint);
        Assert.Equal(Color.white, battery.color);
        Assert.True(led.IsTurnedOn);
        // A lit LED carries exactly one Light beneath it, and switching off removes it again.
        Assert.Single(led.GetComponentsInChildren<Light>());

        Host.Click(SimulatorScene.BatteryPoint);
        Assert.Equal(Color.gray, battery.color);
        Assert.False(led.IsTurnedOn);
        Assert.Empty(led.GetComponentsInChildren<Light>());
    }

    [Fact]
    public void SubmitReportsTheFirstChipThatIsUnpoweredOrHasDarkOutputs()
    {
        Host.Start("Simulator");
        SimulatorScene.WorkingCircuit();
        Host.Click(SimulatorScene.BatteryPoint);
        Host.Press(SimulatorScene.Submit);
        Assert.False(SimulatorScene.NotificationBox.activeSelf);

        // After this double click, the report names only pin 3 of the first chip.
        Host.DoubleClick(At(-2, -1.5f));
        Host.Press(SimulatorScene.Submit);
        Assert.True(SimulatorScene.NotificationBox.activeSelf);
        Assert.Equal("1st Integrated Circuit has invalid or missing connection on pins: 3.", SimulatorScene.NotificationText.text);
        Host.Press(SimulatorScene.CloseNotification);
        Assert.False(SimulatorScene.NotificationBox.activeSelf);

        // After a second double click, the report speaks of power instead of pins.
        Host.DoubleClick(At(3, -1.5f));
        Host.Press(SimulatorScene.Submit);
        Assert.Equal("1st Integrated Circuit is not powered on.", SimulatorScene.NotificationText.text);
    }

    [Fact]
    public void AnLedLegProbesForAFreePortBeneathIt()
    {
        Host.Start("Simulator");
        GameObject origin = Host.Make("Origin", null, new Vector3(2, 1.5f, -1));
        LEDLeg leg = Host.Make("Leg", origin.transform, new Vector3(2, 1.5f, -0.5f)).AddComponent<LEDLeg>().Set("origin", origin.transform);
        leg.CheckPort();
        // With the origin at (2, 1.5), the leg attaches to the port there and takes its y of 1.5.
        Assert.Same(SimulatorScene.Port(2, 1.5f), leg.attachedPort);
        Assert.True(leg.AttachableToWirePort);
        Assert.Equal(1.5f, leg.GetPortPosition.y);

        // Only the origin moves, three units up, after which the leg finds no port and drops its
        // attachment.
        origin.transform.position = new Vector3(2, 4.5f, -1);
        leg.CheckPort();
        Assert.Null(leg.attachedPort);
        Assert.False(leg.AttachableToWirePort);
    }

    /// <summary>
    /// Drives gate 1 of a powered chip through each row of its truth table (inputs as binary digits,
    /// first input first), then with the first input floating; an LED watches the output.
    /// </summary>
    [Theory]
    [InlineData(ICGateType.AND, "0001")]
    [InlineData(ICGateType.OR, "0111")]
    [InlineData(ICGateType.NOT, "10")]
    [InlineData(ICGateType.NOR, "1000")]
    [InlineData(ICGateType.NAND, "1110")]
    public void EachGateTypeDrivesItsOutputAndAFloatingInputGivesNone(ICGateType type, string table)
    {
        int inputs = type == ICGateType.NOT ? 1 : 2;
        // Rows run one past the table: the extra row leaves the first input unwired and ties any
        // second input high, so the output is expected to be None.
        for (int row = 0; row <= table.Length; row++)
        {
            Host.Start("Simulator");
            IntegratedCircuit chip = SimulatorScene.PoweredChip(type);
            WirePort[] pins = chip.Gates[0].Connection;
            WirePort output = chip.Gates[0].OutputPort;
            LEDLight led = Led(output.transform.position.x, -2.5f);
            // The input pins keep their Connection order once the output is left out, so
            // inputColumns[0] is the first input.
            float[] inputColumns = pins.Where(pin => pin != output).Select(pin => pin.transform.position.x).ToArray();
            for (int i = 0; i < inputs; i++)
            {
                // Input i takes bit (inputs - 1 - i) of the row. For AND row 2, binary 10, the
                // first input goes high and the second low, which the table maps to 0.
                bool high = row == table.Length || ((row >> (inputs - 1 - i)) & 1) == 1;
                // High inputs are dragged from y 3.5 and low ones from y -3.5 to the pin's column
                // at y -1.5, and the extra row skips input 0.
                if (row < table.Length || i > 0) Host.Drag(At(1 + i, high ? 3.5f : -3.5f), At(inputColumns[i], -1.5f));
            }
            Host.Click(SimulatorScene.BatteryPoint);

            // A table digit of 1 means Positive and 0 means Negative, while the extra row expects
            // None.
            Value_Current expected = row == table.Length ? Value_Current.None : table[row] == '1' ? Value_Current.Positive : Value_Current.Negative;
            Assert.Equal(expected, output.CurrentValue);
            Assert.Equal(expected == Value_Current.Positive, led.IsTurnedOn);
        }
    }

    [Fact]
    public void AShortAcrossTheRailsMarksEveryGroupAndLightsNoLed()
    {
        Host.Start("Simulator");
        LEDLight led = SimulatorScene.WorkingCircuit();
        // This wire joins y 3.5, which the gate theory uses as high, straight to y -3.5, which it
        // uses as low.
        Host.Drag(At(4, 3.5f), At(4, -3.5f));
        Host.Click(SimulatorScene.BatteryPoint);
        Assert.All(SimulatorScene.Groups.Where(group => !group.IsBattery), group => Assert.Equal(Value_Current.Negative_Positive, group.currentValue));
        Assert.False(led.IsTurnedOn);
    }

    [Fact]
    public void AnLedPlacedTheWrongWayRoundStaysDark()
    {
        Host.Start("Simulator");
        Host.Drag(At(-6, 2), At(-4, 3.5f));
        Host.Drag(At(-6, -2), At(-4, -3.5f));
        LEDLight led = Led(4, 0.5f);
        // The point at y 1.5 goes to the low rail and the point at y -1.5 to the high rail, so the
        // LED's upper port reads Negative and its lower port Positive.
        Host.Drag(At(4, 1.5f), At(3, -3.5f));
        Host.Drag(At(4, -1.5f), At(3, 3.5f));
        Host.Click(SimulatorScene.BatteryPoint);
        Assert.True(led.Installed);
        Assert.Equal(Value_Current.Negative, SimulatorScene.Port(4, 0.5f).CurrentValue);
        Assert.Equal(Value_Current.Positive, SimulatorScene.Port(4, -0.5f).CurrentValue);
        Assert.False(led.IsTurnedOn);
    }

    /// <summary>Gates 3 and 4 sit on the top row, whose pins run from 14 down to 8.</summary>
    [Theory]
    [InlineData(ICGateType.AND, "11, 8")]
    [InlineData(ICGateType.NOR, "13, 10")]
    public void DarkLedsOnTheTopRowReportTheChipsPinNumbers(ICGateType type, string pins)
    {
        Host.Start("Simulator");
        IntegratedCircuit chip = SimulatorScene.PoweredChip(type);
        // Skip(2) leaves gates 3 and 4, each given an LED at its output's x on y 2.5, and no
        // inputs are wired in this test.
        foreach (ICGate gate in chip.Gates.Skip(2)) Led(gate.OutputPort.transform.position.x, 2.5f);
        Host.Click(SimulatorScene.BatteryPoint);
        Host.Press(SimulatorScene.Submit);
        Assert.Equal($"1st Integrated Circuit has invalid or missing connection on pins: {pins}.", SimulatorScene.NotificationText.text);
    }
}
