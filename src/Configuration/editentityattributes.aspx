<%@ Page Language="C#" AutoEventWireup="true" Inherits="eServiceAccelerator.Web.Configuration.EditEntityAttributes" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <% RenderResources(); %>
    <title></title>
    <style>
        body { font: 12px Tahoma, sans-serif; margin: 0; background: #eaf3ff; }
        .toolbar { background: #d6e8ff; border-bottom: 1px solid #7b9ebd; padding: 4px; }
        .toolbar span { cursor: pointer; padding: 2px 8px; }
        .toolbar span::after { content: attr(title); }
        .tab { font-weight: bold; padding: 6px; }
        .list { width: 240px; height: 280px; overflow: auto; border: 1px solid #7b9ebd; background: #fff; }
        .list tr { cursor: default; }
        .list tr[selected="1"] { background: #a7cdf0; }
        button { width: 110px; margin: 2px; }
    </style>
    <script>
        const el = id => document.getElementById(id);
        const rows = selector => Array.from(document.querySelectorAll(selector));
        const selectedRows = list => rows("#" + list + ' tr[selected="1"]');
        const listOf = row => row.closest(".list").id;

        function selectRow(clearOthers) {
            const row = window.event.currentTarget;
            if (clearOthers) {
                selectedRows(listOf(row)).forEach(r => r.setAttribute("selected", "0"));
            }
            row.setAttribute("selected", "1");
            ShowField();
        }

        // Shows the attributes of the row selected in the list of fields on the eService form
        function ShowField() {
            const row = selectedRows("rtnObjList")[0];
            rows("[data-field]").forEach(input => {
                const value = row ? row.getAttribute(input.dataset.field) : "";
                if (input.type == "checkbox") input.checked = value == "1";
                else if (input.tagName == "INPUT") input.value = value;
                else input.textContent = value;
                input.disabled = !row;
            });
        }

        function SetField(input) {
            const row = selectedRows("rtnObjList")[0];
            if (row) row.setAttribute(input.dataset.field, input.type == "checkbox" ? (input.checked ? "1" : "0") : input.value);
        }

        function MoveRows(from) {
            const moved = selectedRows(from), to = el(from == "objList" ? "rtnObjList" : "objList").querySelector("table");
            if (from == "rtnObjList" && moved.some(r => r.getAttribute("req") == "1") && !confirm(REMOVE_REQUIRED_FIELD_WARNING)) return;
            moved.forEach(r => {
                r.setAttribute("selected", "0");
                (to.tBodies[0] || to.createTBody()).appendChild(r);
            });
            ShowField();
        }

        function MoveToOtherList() {
            MoveRows(listOf(window.event.currentTarget));
        }

        function HandleKeyDown() {
            if (window.event.key == "Enter") MoveToOtherList();
        }

        function MoveRow(up) {
            const row = selectedRows("rtnObjList")[0], other = row && (up ? row.previousElementSibling : row.nextElementSibling);
            if (other) row.parentNode.insertBefore(up ? row : other, up ? other : row);
        }

        function EditLabel() {
            const row = selectedRows("rtnObjList")[0], label = row && prompt(el("CurrentLabelLabel").textContent, row.getAttribute("label"));
            if (label) {
                row.setAttribute("label", label);
                ShowField();
            }
        }

        // The fields on the eService form, in order, as the page saves them
        function BuildXml() {
            const attr = (row, name) => row.getAttribute(name).replace(/[&<>"]/g, c => "&#" + c.charCodeAt(0) + ";");
            return "<Entity><Fields>" + rows("#rtnObjList tr").map(r => '<Field name="' + attr(r, "name") + '" label="' + attr(r, "label")
                + '" IsDisabled="' + attr(r, "IsDisabled") + '" includeInGrid="' + attr(r, "includeInGrid") + '" default="' + attr(r, "defaultValue")
                + '" required="' + attr(r, "req") + '"/>').join("") + "</Fields></Entity>";
        }

        function Save(close) {
            el("CloseWindow").checked = close;
            el("FormSubmitXml").value = BuildXml();
            el("crmForm").submit();
        }

        function CloseDialog() {
            if (BuildXml() == el("CurrentXml").value || confirm(CHANGES_WITHOUT_SAVE_WARNING)) window.close();
        }

        window.onload = () => {
            el("CurrentXml").value = BuildXml();
            rows(".list tr").forEach(r => r.tabIndex = 0);
            ShowField();
        };
    </script>
</head>
<body>
    <form id="crmForm" runat="server">
        <div class="toolbar">
            <span id="SaveButton" runat="server" onclick="Save(false)"><img id="SaveBtnImg" runat="server" alt="" /></span>
            <span id="SaveAndCloseButton" runat="server" onclick="Save(true)"><img id="SaveCloseBtnImg" runat="server" alt="" /></span>
            <span id="CloseButton" runat="server" onclick="CloseDialog()"><img id="CloseBtnImg" runat="server" alt="" /></span>
        </div>
        <div id="GeneralTab" runat="server" class="tab"></div>
        <table cellpadding="4">
            <tr><td id="SelectFieldsToShowTitle" runat="server" colspan="4" style="font-weight: bold"></td></tr>
            <tr><td id="SelectFieldsToShowDescription" runat="server" colspan="4"></td></tr>
            <tr>
                <td><div id="AvailableAttributesText" runat="server"></div><div id="objList" runat="server" class="list"></div></td>
                <td>
                    <button id="AddButton" runat="server" type="button" onclick="MoveRows('objList')"></button><br />
                    <button id="RemoveButton" runat="server" type="button" onclick="MoveRows('rtnObjList')"></button>
                </td>
                <td><div id="SelectedAttributesText" runat="server"></div><div id="rtnObjList" runat="server" class="list"></div></td>
                <td>
                    <button id="MoveUpButton" runat="server" type="button" onclick="MoveRow(true)"></button><br />
                    <button id="MoveDownButton" runat="server" type="button" onclick="MoveRow(false)"></button><br />
                    <button id="EditLabelButton" runat="server" type="button" onclick="EditLabel()"></button>
                </td>
            </tr>
            <tr>
                <td colspan="2"></td>
                <td colspan="2">
                    <span id="CurrentLabelLabel" runat="server"></span> <b id="CurrentLabel" data-field="label"></b><br />
                    <label><input type="checkbox" data-field="IsDisabled" onchange="SetField(this)" /> <span id="IsDisabledLabel" runat="server"></span></label><br />
                    <label><input type="checkbox" data-field="req" onchange="SetField(this)" /> <span id="IsRequiredLabel" runat="server"></span></label><br />
                    <label><input type="checkbox" data-field="includeInGrid" onchange="SetField(this)" /> <span id="ViewInGridLabel" runat="server"></span></label><br />
                    <span id="DefaultValueLabel" runat="server"></span> <input type="text" data-field="defaultValue" onchange="SetField(this)" />
                </td>
            </tr>
        </table>
        <asp:CheckBox ID="CloseWindow" runat="server" style="display: none" />
        <asp:HiddenField ID="ConfigEntityName" runat="server" />
        <asp:HiddenField ID="CurrentXml" runat="server" />
        <asp:HiddenField ID="FormSubmitXml" runat="server" />
    </form>
</body>
</html>
