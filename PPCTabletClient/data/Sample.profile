<?xml version="1.0" encoding="utf-8"?>
<workspace w="240" h="320">
  <desktop description="Keys and touchpad" gridX="10" gridY="10" snappedToGrid="True">
    <device type="Keyboard">
      <keyButton labelText="A" labelImage="" mappedValue="FC 41 41 FD 41 41" x="10" y="10" w="40" h="30" />
      <keyButton labelText="Ctrl//C" labelImage="" mappedValue="FC 11 11 FC 43 43 FD 43 43 FD 11 11" x="60" y="10" w="50" h="30" />
      <keyButton labelText="Enter" labelImage="" mappedValue="FC D D FD D D" x="120" y="10" w="50" h="30" />
    </device>
    <device type="Touchpad">
      <touchpadArea xSensitivity="50" ySensitivity="50" rotation="0" x="10" y="50" w="170" h="120" />
      <touchpadButton labelText="L" labelImage="" mappedValue="L" x="10" y="180" w="50" h="30" />
      <touchpadButton labelText="R" labelImage="" mappedValue="R" x="70" y="180" w="50" h="30" />
      <touchpadButtonLock labelText="Lock L" labelImage="" mappedValue="L" x="130" y="180" w="50" h="30" />
    </device>
    <device type="Scrollbar">
      <scrollbarArea xSensitivity="50" ySensitivity="50" rotation="0" x="190" y="50" w="40" h="120" />
    </device>
    <device type="DesktopSwitch">
      <desktopButton labelText="Tablet" labelImage="" mappedValue="2" x="10" y="220" w="100" h="30" />
      <desktopButton labelText="Files" labelImage="" mappedValue="3" x="120" y="220" w="100" h="30" />
    </device>
    <device type="HardwareKeys" mappedValue="FC 1B 1B FD 1B 1B" keycode="193" />
  </desktop>
  <desktop description="Tablet and screen" gridX="10" gridY="10" snappedToGrid="False">
    <device type="Tablet">
      <tabletArea xSensitivity="60" ySensitivity="40" rotation="90" x="10" y="10" w="220" h="110" />
      <tabletButton labelText="SET" labelImage="" mappedValue="SET" x="10" y="125" w="60" h="25" />
      <tabletButton labelText="CLEAR" labelImage="" mappedValue="CLEAR" x="80" y="125" w="60" h="25" />
    </device>
    <device type="FeedbackDisplay">
      <feedbackArea xSensitivity="50" ySensitivity="50" rotation="0" x="10" y="155" w="220" h="80" />
    </device>
    <device type="DesktopSwitch">
      <desktopButton labelText="Keys" labelImage="" mappedValue="1" x="10" y="240" w="100" h="25" />
    </device>
  </desktop>
  <desktop description="Host files" gridX="10" gridY="10" snappedToGrid="False">
    <device type="RemoteFileSystemBrowser">
      <browserArea xSensitivity="50" ySensitivity="50" rotation="0" x="10" y="10" w="220" h="200" />
    </device>
    <device type="DesktopSwitch">
      <desktopButton labelText="Keys" labelImage="" mappedValue="1" x="10" y="220" w="100" h="30" />
    </device>
  </desktop>
</workspace>
