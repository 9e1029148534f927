import QtQuick 2.15
import QtQuick.Controls 2.15

// The kiosk's screen. It uses only the context properties that Program registers: lockerSpecs,
// AppStyle, sysInfo, authenticator, doorManager, productManager, parcelContainer and dbSettings.
ApplicationWindow {
    id: window
    visible: true
    width: 1024
    height: 768
    color: AppStyle.primaryColor
    font.family: AppStyle.fontFace

    // "idle", "menu", "retrieve", "deposit" or "maintenance".
    property string page: "idle"
    // The door opened from this screen, and what for: "retrieve", "deposit" or "maintenance".
    property var door: null
    property string doorFor: ""
    // authenticator.isMaster has no change signal, so it is read when a user is authenticated.
    property bool master: false
    // Rows of compartments from lockerSpecs, read when the maintenance page is shown.
    property var rows: []
    property string message: ""

    function show(p) {
        page = p
        message = ""
        if (p === "idle") {
            pageTimer.stop()
        } else {
            pageTimer.interval = dbSettings.getIntValue("pageTimeoutInterval", AppStyle.pageTimeoutInterval)
            pageTimer.restart()
        }
    }

    function toIdle() {
        authenticator.logout()
        door = null
        doorFor = ""
        show("idle")
    }

    // The page does not time out while a door is open; it waits for the door to close.
    function openDoor(d, purpose) {
        door = d
        doorFor = purpose
        pageTimer.stop()
        d.open()
    }

    function readRows() {
        var result = []
        if (!lockerSpecs.valid())
            return result
        var spec = lockerSpecs.specification().lockerSpec
        for (var i = 0; i < spec.length; i++) {
            var cells = []
            for (var j = 0; j < spec[i].length; j++) {
                var c = spec[i][j]
                cells.push({ number: c.number, colSpan: c.colSpan, isController: c.isController, empty: c.empty })
            }
            result.push(cells)
        }
        return result
    }

    Timer {
        id: pageTimer
        onTriggered: toIdle()
    }

    Connections {
        target: authenticator
        function onAuthenticatedUser() {
            master = authenticator.isMaster
            show("menu")
        }
        function onAuthenticationFailed() {
            message = "Card not accepted"
        }
    }

    Connections {
        target: productManager
        function onProductChanged() {
            if (page !== "deposit" || door !== null)
                return
            var d = doorManager.depositDoor(productManager.product, productManager.broken)
            if (!d) {
                message = "No compartment for device " + productManager.product.SerialNumber
                return
            }
            openDoor(d, "deposit")
        }
        function onProductUnknown(sn) {
            message = "Unknown device: " + sn
        }
    }

    Connections {
        target: parcelContainer
        function onDoorOpening() {
            message = "Door " + parcelContainer.door.number + " opening"
        }
        function onDoorOpened() {
            message = "Door " + parcelContainer.door.number + " open: close it when done"
        }
        function onDoorError() {
            message = "Door " + parcelContainer.door.number + " failed"
            door = null
            doorFor = ""
            pageTimer.restart()
        }
        function onDoorClosed() {
            if (doorFor === "retrieve")
                doorManager.setRetrieve(door, door.door.Product)
            else if (doorFor === "deposit")
                doorManager.setDeposit(door, productManager.product, productManager.broken)
            if (doorFor === "maintenance") {
                door = null
                doorFor = ""
                show("maintenance")
            } else {
                toIdle()
            }
        }
    }

    Column {
        anchors.centerIn: parent
        spacing: 20
        visible: page === "idle"

        Label {
            text: "Present your card"
            color: AppStyle.textColor
            font.family: AppStyle.fontBoldFace
            font.pixelSize: 40
        }
        Label {
            text: sysInfo.serialCode
            color: AppStyle.textColor
        }
        Label {
            text: "Version " + sysInfo.version
            color: AppStyle.textColor
        }
    }

    Column {
        anchors.centerIn: parent
        spacing: 20
        visible: page === "menu"

        Button {
            text: "Retrieve a device"
            onClicked: show("retrieve")
        }
        Button {
            text: "Deposit a device"
            onClicked: show("deposit")
        }
        Button {
            text: "Maintenance"
            visible: master
            onClicked: {
                rows = readRows()
                show("maintenance")
            }
        }
    }

    Column {
        anchors.centerIn: parent
        spacing: 20
        visible: page === "retrieve"

        Label {
            text: "Choose a device"
            color: AppStyle.textColor
            font.family: AppStyle.fontBoldFace
            font.pixelSize: 32
        }
        // In the order of ProductFamily: the index is the family.
        Repeater {
            model: ["RF", "RF SPE", "Printer", "RF Retractable"]
            Button {
                text: modelData
                enabled: door === null
                onClicked: {
                    var d = doorManager.requestDoor(index)
                    if (!d) {
                        message = "No device available"
                        return
                    }
                    openDoor(d, "retrieve")
                }
            }
        }
    }

    Column {
        anchors.centerIn: parent
        spacing: 20
        visible: page === "deposit"

        Label {
            text: "Scan the device"
            color: AppStyle.textColor
            font.family: AppStyle.fontBoldFace
            font.pixelSize: 32
        }
        Switch {
            text: "Broken"
            checked: productManager.broken
            onToggled: productManager.broken = checked
        }
    }

    Column {
        anchors.centerIn: parent
        spacing: 10
        visible: page === "maintenance"

        Label {
            text: lockerSpecs.valid() ? "Compartments" : "No locker layout"
            color: AppStyle.textColor
            font.family: AppStyle.fontBoldFace
            font.pixelSize: 32
        }
        Repeater {
            model: rows
            Row {
                spacing: 10
                Repeater {
                    model: modelData
                    Button {
                        width: 120 * modelData.colSpan + 10 * (modelData.colSpan - 1)
                        text: modelData.isController ? "Controller" : modelData.number
                        enabled: !modelData.isController && !modelData.empty
                        onClicked: {
                            var d = doorManager.getDoor(modelData.number)
                            if (!d) {
                                message = "No door " + modelData.number
                                return
                            }
                            openDoor(d, "maintenance")
                        }
                    }
                }
            }
        }
    }

    Column {
        anchors.bottom: parent.bottom
        anchors.horizontalCenter: parent.horizontalCenter
        anchors.bottomMargin: 20
        spacing: 10

        Label {
            text: message
            color: AppStyle.textColor
            font.pixelSize: 24
        }
        Button {
            text: "Logout"
            visible: page !== "idle"
            onClicked: toIdle()
        }
    }
}
