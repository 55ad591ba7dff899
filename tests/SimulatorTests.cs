/*
 * Drives the breadboard simulator scene through its camera controls and part spawning. It also
 * covers placing and moving parts, wiring, and the reset and back dialogs. Ports are addressed by
 * board coordinates through SimulatorScene.Port. Several tests check that a part or wire either
 * takes every port it needs or takes none. Wires are counted as children of the WireManager
 * instance, so every live wire must sit under that transform.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class SimulatorTests
{
    /// <summary>
    /// The two-argument Vector3 constructor leaves z at 0, which keeps every point on the board
    /// plane.
    /// </summary>
    static Vector3 At(float x, float y) => new Vector3(x, y);

    static int WireCount => WireManager.Instance.transform.childCount;

    [Fact]
    public void ArrowsPanTheCameraUpToTheBorderAndZoomEasesBetweenItsBounds()
    {
        // Nine frames of holding left move the camera to -0.5. After 200 more it stops at the
        // border near -5, and the range allows it to end up to 0.06 past that.
        Host.Start("Simulator");
        Camera camera = Camera.main;
        Host.Hold(SimulatorScene.ArrowLeft, true);
        Host.Frames(9);
        Assert.Equal(-0.5f, camera.transform.position.x, 3);
        Host.Frames(200);
        Assert.InRange(camera.transform.position.x, -5.06f, -5f);
        Host.Hold(SimulatorScene.ArrowLeft, false);
        // Up is pressed and released before any frame runs, yet ten frames still move the camera
        // to 0.05, so even a tap that lasts no frames is counted.
        Host.Hold(SimulatorScene.ArrowUp, true);
        Host.Hold(SimulatorScene.ArrowUp, false);
        Host.Frames(10);
        Assert.Equal(0.05f, camera.transform.position.y, 3);

        // Just after Zoom Out the size is part way between 5 and 8. It reaches exactly 8 after 30
        // frames, and Zoom In brings it back to exactly 5.
        Host.Press(SimulatorScene.ZoomOut);
        Assert.InRange(camera.orthographicSize, 5.1f, 7.9f);
        Host.Frames(30);
        Assert.Equal(8f, camera.orthographicSize);
        Host.Press(SimulatorScene.ZoomIn);
        Host.Frames(30);
        Assert.Equal(5f, camera.orthographicSize);
    }

    [Fact]
    public void PickingAPartSpawnsItAtTheCameraAndTurnsTheDropdownBack()
    {
        Host.Start("Simulator");
        // The camera is moved right first so that the spawn position can be told apart from the
        // origin.
        Host.Hold(SimulatorScene.ArrowRight, true);
        Host.Frames(19);
        Host.Hold(SimulatorScene.ArrowRight, false);
        // Picking the LED entry spawns one child under the spawn point at the camera's x with z at
        // 0, then resets the dropdown to option 0.
        Host.Pick(SimulatorScene.Dropdown, SimulatorScene.LedOption);
        LEDLight led = SimulatorScene.SpawnPoint.GetChild(0).GetComponent<LEDLight>();
        Assert.Equal(1, SimulatorScene.SpawnPoint.childCount);
        Assert.Equal(Camera.main.transform.position.x, led.transform.position.x);
        Assert.Equal(0f, led.transform.position.z);
        Assert.Equal(0, SimulatorScene.Dropdown.value);
    }

    [Fact]
    public void PartsInstallOnFreePortsMoveAndRecolourAndTrashDeletesThem()
    {
        Host.Start("Simulator");
        // Dropped at (0.1, 0.1), the chip snaps to x 0 and fills the fourteen ports from x -3 to 3
        // in both rows at y 0.5 and -0.5.
        IntegratedCircuit chip = SimulatorScene.Place<IntegratedCircuit>(1, At(0.1f, 0.1f));
        Assert.True(chip.Installed);
        Assert.Equal(0f, chip.transform.position.x, 3);
        Assert.All(Enumerable.Range(-3, 7), x => Assert.True(SimulatorScene.Port(x, 0.5f).Occupied && SimulatorScene.Port(x, -0.5f).Occupied));

        // An LED dropped at (4, -2.5) takes that port and the one at (4, -3.5), and only the lower
        // one is marked as the negative leg.
        LEDLight led = SimulatorScene.Place<LEDLight>(SimulatorScene.LedOption, At(4, -2.5f));
        Assert.True(led.Installed && SimulatorScene.Port(4, -2.5f).Occupied && SimulatorScene.Port(4, -3.5f).Occupied);
        Assert.True(SimulatorScene.Port(4, -3.5f).LEDNegative && !SimulatorScene.Port(4, -2.5f).LEDNegative);
        Material model = led.GetComponentsInChildren<MeshRenderer>()[0].material;
        Assert.Equal(Color.red, model.color);
        // One click turns the LED from red to blue.
        Host.Click(led.transform.position);
        Assert.Equal(Color.blue, model.color);

        // A second click followed by a pointer move over the LED lifts it off the board and frees
        // both legs. Releasing over (4, 0.5) installs it there, with its other leg at (4, -0.5).
        Host.Click(led.transform.position);
        Host.Pointer(led.transform.position);
        Assert.False(led.Installed || SimulatorScene.Port(4, -2.5f).Occupied || SimulatorScene.Port(4, -3.5f).Occupied);
        Host.Pointer(At(4, 0.5f));
        Host.Release();
        Assert.True(led.Installed && SimulatorScene.Port(4, 0.5f).Occupied && SimulatorScene.Port(4, -0.5f).Occupied);

        // A wire now holds (-4, -3.5). An LED dropped at (-4, -2.5) cannot seat its negative leg,
        // so it also leaves its positive port free.
        Host.Drag(At(-4, -3.5f), At(-4, -1.5f));
        LEDLight blocked = SimulatorScene.Place<LEDLight>(SimulatorScene.LedOption, At(-4, -2.5f));
        Assert.False(blocked.positiveConnected || SimulatorScene.Port(-4, -2.5f).Occupied);
        // This LED's negative leg would land on (2, 0.5), which belongs to the chip, so neither of
        // its legs is seated.
        LEDLight onChip = SimulatorScene.Place<LEDLight>(SimulatorScene.LedOption, At(2, 1.5f));
        Assert.True(SimulatorScene.Port(2, 0.5f).IsICConnected && !onChip.negativeConnected && !SimulatorScene.Port(2, 1.5f).Occupied);

        // Dropping the chip on the trash destroys it, removes it from the manager's list and frees
        // its ports.
        Host.Drag(chip.transform.position, SimulatorScene.TrashPoint);
        Assert.True(chip == null);
        Assert.Empty(WireManager.Instance.IntegratedCircuits);
        Assert.False(SimulatorScene.Port(0, 0.5f).Occupied);
    }

    [Fact]
    public void WiresConnectFreePortsAndAClickRecoloursOrADoubleClickDeletesThem()
    {
        Host.Start("Simulator");
        // Dragging from one free port to another makes one wire that both ports refer to, with the
        // line's second point at the end port's x of 2.
        WirePort start = SimulatorScene.Port(-4, 1.5f), end = SimulatorScene.Port(2, -1.5f);
        Host.Drag(start.transform.position, end.transform.position);
        Wire wire = start.Wire;
        Assert.Same(wire, end.Wire);
        LineRenderer line = wire.GetComponent<LineRenderer>();
        Assert.True(line.enabled);
        Assert.Equal(2f, line.GetPosition(1).x);

        // This drag ends at (1, 4.5), where no port takes the wire, so no second wire remains and
        // the start port stays free.
        Host.Drag(At(1, 1.5f), At(1, 4.5f));
        Assert.Equal(1, WireCount);
        Assert.False(SimulatorScene.Port(1, 1.5f).Occupied);

        // A click on a wired port turns the wire blue, and a double-click destroys it and frees
        // both ends.
        Host.Click(start.transform.position);
        Assert.Equal(Color.blue, wire.GetComponentsInChildren<MeshRenderer>()[0].material.color);
        Host.DoubleClick(end.transform.position);
        Assert.True(wire == null);
        Assert.False(start.Occupied || end.Occupied);
    }

    [Fact]
    public void ResetDialogOpensClosesAndResetsTheBoard()
    {
        Host.Start("Simulator");
        Assert.False(SimulatorScene.ResetDialog.activeSelf);
        Host.Press(SimulatorScene.OpenReset);
        Assert.True(SimulatorScene.ResetDialog.activeSelf);
        Host.Press(SimulatorScene.CloseReset);
        Assert.False(SimulatorScene.ResetDialog.activeSelf);

        // A chip is placed before the reset so that the reset has ports to clear. The scene is
        // reloaded under the same name, leaving no chip and every port free.
        SimulatorScene.Place<IntegratedCircuit>(1, Vector3.zero);
        Host.Press(SimulatorScene.OpenReset);
        Host.Press(SimulatorScene.ResetButton);
        Assert.Equal("Simulator", SceneManager.GetActiveScene().name);
        Assert.Null(Object.FindObjectOfType<IntegratedCircuit>());
        Assert.False(SimulatorScene.Port(0, 0.5f).Occupied);
    }

    [Fact]
    public void BackDialogTogglesOnEscapeBlocksTheBoardAndConfirmLeaves()
    {
        Host.Start("Simulator");
        // While the Escape dialog is open, a drag between two free ports makes no wire.
        Host.PressKey(KeyCode.Escape);
        Assert.True(SimulatorScene.BackDialog.activeSelf);
        Host.Drag(At(-4, 1.5f), At(2, -1.5f));
        Assert.False(SimulatorScene.Port(-4, 1.5f).Occupied);
        Host.PressKey(KeyCode.Escape);
        Assert.False(SimulatorScene.BackDialog.activeSelf);

        // The on-screen button opens the same dialog, which can be closed again or confirmed to go
        // back to the main menu.
        Host.Press(SimulatorScene.OpenBack);
        Assert.True(SimulatorScene.BackDialog.activeSelf);
        Host.Press(SimulatorScene.CloseBack);
        Assert.False(SimulatorScene.BackDialog.activeSelf);
        Host.Press(SimulatorScene.OpenBack);
        Host.Press(SimulatorScene.ConfirmBack);
        Assert.Equal("main menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AChipWithAPinOverNoFreePortInstallsNothingAndTakesNoPort()
    {
        Host.Start("Simulator");
        // With the port under one pin turned off, the chip is not installed and occupies no port
        // at all.
        SimulatorScene.Port(-1, -0.5f).gameObject.SetActive(false);
        IntegratedCircuit chip = SimulatorScene.Place<IntegratedCircuit>(1, Vector3.zero);
        Assert.False(chip.Installed);
        Assert.DoesNotContain(SimulatorScene.Ports, port => port.Occupied);

        // Here a wire holds that pin's port instead. The chip again stays uninstalled, so only the
        // wire's two ports are occupied.
        Host.Start("Simulator");
        Host.Drag(At(-1, -0.5f), At(-1, -2.5f));
        chip = SimulatorScene.Place<IntegratedCircuit>(1, Vector3.zero);
        Assert.False(chip.Installed);
        Assert.Equal(2, SimulatorScene.Ports.Count(port => port.Occupied));
    }

    [Fact]
    public void AWireDroppedOnItsOwnPortIsDestroyed()
    {
        Host.Start("Simulator");
        // A press on a free port starts a wire at once, and releasing it on that same port
        // destroys the wire and frees the port.
        Host.Pointer(At(0, 1.5f));
        Assert.Equal(1, WireCount);
        Host.Release();
        Assert.Equal(0, WireCount);
        Assert.False(SimulatorScene.Port(0, 1.5f).Occupied);
    }

    [Fact]
    public void APressOnAPortUnderAGraphicStartsNoWire()
    {
        Host.Start("Simulator");
        // The open reset dialog covers the board, so a press on the port below it starts nothing.
        // The release then ends the press.
        Host.Press(SimulatorScene.OpenReset);
        Host.Pointer(At(0, 1.5f));
        Assert.Equal(0, WireCount);
        Host.Release();
    }
}
