// Drives the Edit Entity Attributes page over HTTP and in Chromium, on a site started with ./start
const { test, before, after } = require("node:test");
const assert = require("node:assert");
const { spawn } = require("node:child_process");
const { chromium } = require("playwright-core");

const port = 8090;
const pageUrl = (org, entity = "&sEntityName=incident") =>
    `http://127.0.0.1:${port}/Configuration/editentityattributes.aspx?orgName=${org}${entity}`;
const field = (name, label, flags = "") => `<Field name="${name}" label="${label}" ${flags}/>`;
const fields = (...list) => `<Entity><Fields>${list.join("")}</Fields></Entity>`;
let site;

before(async () => {
    site = spawn(`${__dirname}/../start`, [port], { stdio: ["ignore", "ignore", "inherit"], detached: true });
    for (let i = 0; i < 180; i++) {
        try {
            if ((await fetch(pageUrl("warmup"))).ok) return;
        } catch { }
        await new Promise(resolve => setTimeout(resolve, 1000));
    }
    throw new Error("the site did not start");
});

after(() => process.kill(-site.pid));

// The rows of the available (objList) and selected (rtnObjList) lists, each as its attributes
function lists(html) {
    const rows = id => [...html.match(new RegExp(`id="${id}"[^>]*>(.*?)</div>`))[1].matchAll(/<tr ([^>]*)>/g)]
        .map(row => Object.fromEntries([...row[1].matchAll(/(\w+)="([^"]*)"/g)].map(a => [a[1], a[2]])));
    return { available: rows("objList"), selected: rows("rtnObjList") };
}

const open = async org => lists(await (await fetch(pageUrl(org))).text());

// Opens the page, then posts it back with the given FormSubmitXml, as the page's Save does
async function save(org, xml, close = false) {
    const html = await (await fetch(pageUrl(org))).text();
    const hidden = name => html.match(new RegExp(`name="${name}" id="${name}" value="([^"]*)"`))[1];
    const form = new URLSearchParams({ __VIEWSTATE: hidden("__VIEWSTATE"), __EVENTVALIDATION: hidden("__EVENTVALIDATION"), ConfigEntityName: "incident", CurrentXml: "", FormSubmitXml: xml });
    if (close) form.set("CloseWindow", "on");
    return fetch(pageUrl(org), { method: "POST", body: form });
}

test("opening the page lists the form attributes by display name, none configured", async () => {
    const page = await open("open");
    assert.deepStrictEqual(page.available.map(row => [row.name, row.label, row.req]), [
        ["ticketnumber", "Case Number", "0"], ["casetypecode", "Case Type", "1"], ["description", "Description", "0"],
        ["isescalated", "Escalated", "0"], ["followupby", "Follow Up By", "0"], ["prioritycode", "Priority", "0"], ["title", "Title", "1"]]);
    assert.deepStrictEqual(page.selected, []);
});

test("Save creates the configuration, a second Save updates it, and the page shows it in order, without deleted fields", async () => {
    const first = lists(await (await save("save", fields(field("title", "Subject line")))).text());
    assert.deepStrictEqual(first.selected.map(row => row.name), ["title"]);
    const response = await save("save", fields(
        field("description", "Details &amp; notes", 'IsDisabled="1" includeInGrid="1" default="n/a" required="1"'),
        field("ticketnumber", "Case #"), field("new_deletedfield", "Deleted since")));
    assert.strictEqual(response.status, 200);
    const page = await open("save");
    assert.deepStrictEqual(page.selected.map(row => [row.name, row.label, row.IsDisabled, row.includeInGrid, row.defaultValue, row.req]), [
        ["description", "Details &amp; notes", "1", "1", "n/a", "1"], ["ticketnumber", "Case #", "0", "0", "", "0"]]);
    assert.deepStrictEqual(page.available.map(row => row.name), ["casetypecode", "isescalated", "followupby", "prioritycode", "title"]);
});

test("Save and Close saves and answers with the window-closing script", async () => {
    const response = await save("close", fields(field("prioritycode", "Urgency")), true);
    assert.strictEqual(await response.text(), '<script language="javascript">window.close();</script>');
    assert.deepStrictEqual((await open("close")).selected.map(row => row.label), ["Urgency"]);
});

test("a missing entity name is an error", async () => {
    const response = await fetch(pageUrl("error", ""));
    assert.strictEqual(response.status, 500);
    assert.match(await response.text(), /Entity name is a required parameter\./);
});

test("in a browser, fields are added, ordered, relabelled and saved; removing a required one warns", async () => {
    const browser = await chromium.launch({ executablePath: "/usr/bin/chromium", args: ["--no-sandbox", "--disable-gpu", "--disable-background-networking"] });
    try {
        const page = await browser.newPage();
        await page.goto(pageUrl("browser"));
        await page.dblclick('#objList tr[name="title"]');
        await page.dblclick('#objList tr[name="description"]');
        await page.click('#rtnObjList tr[name="description"]');
        await page.click("#MoveUpButton");
        page.once("dialog", dialog => dialog.accept("Details"));
        await page.click("#EditLabelButton");
        await Promise.all([page.waitForEvent("load"), page.click("#SaveButton")]);
        const saved = await page.$$eval("#rtnObjList tr", rows => rows.map(row => [row.getAttribute("name"), row.getAttribute("label")]));
        assert.deepStrictEqual(saved, [["description", "Details"], ["title", "Title"]]);

        let warning;
        page.once("dialog", dialog => { warning = dialog.message(); dialog.dismiss(); });
        await page.click('#rtnObjList tr[name="title"]');
        await page.click("#RemoveButton");
        assert.strictEqual(warning, "This field is required. Remove it from the eService form?");
        assert.strictEqual(await page.locator('#rtnObjList tr[name="title"]').count(), 1);
    } finally {
        await browser.close();
    }
});
